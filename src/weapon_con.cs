using UnityEngine;
using System.Collections;

/// <summary>
/// Each unit runs its own copy of this component. Main schedules ai and fire on repeating timers.
/// ai picks a target and sets action. Update and LateUpdate turn action into motion. fire and the
/// coroutines apply damage to the target's own weapon_con, play the effects, and finally remove the
/// unit and add points to game_ui.
/// </summary>
public class weapon_con: MonoBehaviour{
	public  int ground_damage; //对地攻击
	public  int air_damage; //对空中攻击
	/// <summary>
	/// Only read when a type 5 unit dies, to point the camera at the wreck; cam is the camera whose
	/// height is set to 10 at that moment.
	/// </summary>
	public  Transform cam_look;
	public  Transform cam;
	/// <summary>
	/// go_dead adds to its shuijing and score counters, and a dying base starts its battle_end
	/// coroutine.
	/// </summary>
	public game_ui game_ui;
	public  int max_hp; //如果hp=0，就变成shooting状态，向x轴方向的面向,开始下坠，然后行为模式变成0,hp就是自己的血量
    public  float speed; // 速度
    public  float area; //d地area是0就是，就是陆地单位，否则就是飞机，area是飞机的高度
    public  int fight_type; // 攻击类型，0是对地，1是对空，2是综合
    public  float shecheng; //地对地射程
    public  float fire_speed; // 开火速度

    public  float rot_speed; //转体速度
    public  float air_speed; //飞行速度
    public  int enemy_layer; //辨别谁是敌人

    public  int type; //代表装甲车的类型，0普通,1重型,2战略轰炸机,3战略侦察机,4战略导弹,5基地
    public  GameObject fire_effect; //射中目标的时候，视线上的炮口开火效果，
    public  GameObject bomb_tank;  // 代表常规的爆炸效果
    public  GameObject bomb_air;  // 飞机爆炸效果
    public  GameObject bomb_ground; //地面

    public GameObject body; //重型敌人专用
	public  GameObject daodan; //发射的炮弹预先实例化的对象
	
	
    public  GameObject cur_enemy; // 当前最近的敌人
    /// <summary>
    /// weapon_effect sets its target to cur_enemy just before it clones daodan, so a type 3 unit
    /// needs both of these assigned.
    /// </summary>
    public daodan_con daodan_con;
    public  GameObject smork; //冒烟的物体
    public  int action; // 代表角色的行为状态，0代表什么都不干，1代表向敌人靠近，2代表射击，3代表被擊中　 

    public  int hp; //代表剩余hp,当hp=0的时候就触发死亡
    public  float move_speed;//实时移动速度
    public  Vector3 dir; // 移动的方向
    /// <summary>
    /// During the target search in ai this holds a squared distance. After ai it holds the real
    /// distance to cur_enemy, and Update's action 1 branch reads that value.
    /// </summary>
    public  float dis; // 与敌人的距离

    /// <summary>
    /// Rerolled in -1..1 on every ai call. While circling, it turns the unit at up to 60 degrees
    /// per second to one side or the other.
    /// </summary>
    public  float rand_dir; //自己的随机方向
    /// <summary>
    /// Set to +1 or -1 once in Start, so a falling aircraft always spins the same way.
    /// </summary>
    public  int rand_dead; //随机左右侧死
    /// <summary>
    /// Phase offset for the cosine in air_fly, so aircraft spawned together do not bob in step.
    /// </summary>
    public  float rand_zhi; //随机值，随机飞机的飞行参数

    public IEnumerator Start (){

        if (this.audio){
            this.audio.volume = 0;
        }
 
        rand_zhi = Random.value;
        if (Random.value <= 0.5 )
            rand_dead = 1;
        else
            rand_dead = -1;


        hp = max_hp;
        // Randomises speed by up to 20% either way; for example, a speed of 10 becomes something
        // between 8 and 12.
        speed = speed + ((Random.value * 2 - 1) * speed * 0.2f);

	      // Any area above 1 counts as an aircraft. Its cruise height is jittered by up to 30%
	      // (area 20 gives 14..26), and area is then read back from the position so it holds the
	      // final height. Everything else is snapped to y = 0.
	      if (area > 1){//area=0是地面军队，
           area += (Random.value * 2 - 1) * area * 0.3f;
           Vector3 pos = transform.position;
	       pos.y = area;  //让我的个位置就是area
           transform.position = pos;
           area = transform.position.y;
	    }else{
            Vector3 pos = transform.position;
            pos.y = 0;  //让我的个位置就是area 
            transform.position = pos;
		}
        move_speed = 0;
        dir = transform.forward;
	
	    // The else belongs to the inner if: a flash with a renderer is hidden by disabling the
	    // renderer, otherwise the whole object is deactivated.
	    if (fire_effect)
            if (fire_effect.renderer) fire_effect.renderer.enabled = false;
            else fire_effect.SetActive(false) ;
			
		if (daodan)
           daodan.SetActive(false);
		    // This block runs whether or not daodan is set. It gives every non-base unit a random
		    // starting heading within ±90 degrees.
		    if (type != 5){
		        Vector3 angles = transform.localEulerAngles;
		        angles.y += (Random.value * 2 - 1) * 90;
		        transform.localEulerAngles = angles;
		    }
			
		// A random wait of 0..1 s before the engine sound plays, so units do not start in unison.
		yield return new WaitForSeconds(Random.value);
		
		if (this.audio && this.audio.enabled) this.audio.Play ();

    }


    public void ai() // 人工智能程序
    {
        // The target is dropped if it no longer has the "enemy" tag (go_dead retags dying units
        // "dead"). It is also dropped on a 15% chance each call, so the closest-target search
        // below reruns now and then.
        if (cur_enemy) //丢失攻击目标后，就一定会再找，反应快些
        {
            if (cur_enemy.tag != "enemy")//如果slect_enemy不是敌人了
                cur_enemy = null;
            if (Random.value > 0.85f )//15%的概率寻找新的敌人
                cur_enemy = null;
        }
        // A linear scan over every object tagged "enemy" keeps the one with the smallest squared
        // distance. It skips itself and anything sharing this unit's parent transform. fight_type
        // 0 only accepts targets at y <= 1, fight_type 1 only accepts targets above 1, and
        // fight_type 2 accepts any.
        if (!cur_enemy && hp > 0 && type != 5){ // 没有目标的话就直接搜索全场
            GameObject[] enemy_list = GameObject.FindGameObjectsWithTag("enemy"); //保存场上所有的敌人对象
           float smallest = Mathf.Infinity; // 无穷大的数值

            for (int i = 0; i < enemy_list.Length; i++) // 搜索
            {
                if (enemy_list[i] != this.gameObject && enemy_list[i].transform.parent != this.transform.parent ) {
                    dis = (transform.position - enemy_list[i].transform.position).sqrMagnitude;
                    if (fight_type == 0)//对地，就是 只能搜索地上的，否则continue
                        if (enemy_list[i].transform.position.y <= 1)//地面目标
                        {
                            if (dis < smallest)
                            {
                                this.cur_enemy = enemy_list[i];
                                smallest = dis;
                            }
                            continue;
                        }
                    if (fight_type == 1)//对空
                        if (enemy_list[i].transform.position.y > 1)//空中目标
                        {
                            if (dis < smallest)
                            {
                                this.cur_enemy = enemy_list[i];
                                smallest = dis;
                            }
                            continue;
                        }

                    if (fight_type == 2)
                        if (dis < smallest)
                        {
                            this.cur_enemy = enemy_list[i];
                            smallest = dis;
                        }
                }
            }

        }

        if (cur_enemy && hp > 0 && type != 5)
        {//与敌人战斗，决定是否要开火
            // Out of range means approach. In range, the unit fires only if it is more than 2
            // units away and not at the same x as the target. For example, with shecheng 15, a
            // distance of 10 fires, while 1.5 keeps action 1.
            dis = (transform.position - cur_enemy.transform.position).magnitude;//计算距离
            if (dis > shecheng)
                action = 1;
            else { //小于等于的话，就判定为开火，这样设置为是为了避免飞虫状军队打转
                if (dis > 2 && transform.position.x != cur_enemy.transform.position.x)
                    action = 2; //开火
                else
                    action = 1;
            }
        }
        else if (hp <= 0)  //hp=0 失去行动动力
            action = 3;
        else
            action = 0; //停下待命

        // Drawn on every ai call whatever the action, so a circling unit may change its turn
        // direction each second.
        rand_dir = Random.value * 2 - 1; // 随机产生方向，让战场不至于还是乱哄哄的有序

        // A dead unit is only removed once it is below 2 units high. Aircraft keep falling through
        // LateUpdate, and this check runs go_dead again each second until they get low enough.
        // Ground units reach go_dead only through here.
        if (hp <= 0)
            if (transform.position.y < 2)
                StartCoroutine(go_dead()); //死亡的过程

        // Smoke starts below half health; for example, max_hp 100 starts smoking at hp 49.
        if (hp < max_hp * 0.5f) //hp低于50% 就开始冒烟
            if (smork) smork.particleEmitter.emit = true;
		
    }

    public void Update(){
      if (type != 5){ //不是基地的才移动
        // Lerping by deltaTime * 3 eases move_speed toward its goal, closing roughly 5% of the gap
        // per frame at 60 fps.
        if (action == 0) {//行为0 是停下来,1是与敌人搏斗，
			move_speed =  Mathf.Lerp(move_speed , 0 , Time.deltaTime * 3f );
		}else if (action == 1) {
			move_speed =  Mathf.Lerp(move_speed , speed , Time.deltaTime * 3f );
			if (cur_enemy) {
				
			   // Steering only uses the flattened direction. Within 2 units, or when already
			   // facing the same way as the target, the unit circles instead of turning toward it.
			   dir = cur_enemy.transform.position - transform.position ;
			   dir.y = 0;
			   if (dis > 2 && transform.forward != cur_enemy.transform.forward ) //这个判定为的是是不跳增删
			       transform.forward = Vector3.MoveTowards(transform.forward , dir , rot_speed * Time.deltaTime);
		       else {
		           Vector3 angles = transform.eulerAngles;
		           angles.y += rand_dir * 60 * Time.deltaTime;  //盘旋中，直到再次接近判定线的时候
		           transform.eulerAngles = angles;
		       }
			}
			
					
		}else if (action == 2) { //行为2是射击状态 
			if (cur_enemy) { 
				dir = cur_enemy.transform.position - transform.position ;
				// Types 0, 1 and 4 aim only in the horizontal plane. Other types keep half of the
				// height difference, so they pitch partly toward the target.
				if (type == 0 || type == 1 || type == 4) dir.y = 0; else dir.y = Mathf.Lerp(dir.y , 0 , 0.5f);
             
			    transform.forward = Vector3.MoveTowards(transform.forward , dir , rot_speed * Time.deltaTime);
			    if (this.audio && type != 1 && type != 4 && this.audio.volume != 1 ) this.audio.volume = 1;
			}
			   move_speed =  Mathf.Lerp(move_speed , 0 , Time.deltaTime * 3f );
		}else if (action == 3) { //被击中坠落状态
			  //摔死的速度X1.5
			  //没血了就停不下来了
			move_speed =  Mathf.Lerp(move_speed , speed * 1.5f , Time.deltaTime * 3f );
		}


        // air_fly is skipped once hp reaches 0, so height holding stops and LateUpdate's descent
        // takes over.
        if (area > 1 && hp > 0)//area 大于1的战车 是飞机
             air_fly(); //通过周期函数模拟飞行


        if (action != 2 && this.audio &&  type != 1 && type != 4 && this.audio.volume != 0 ) this.audio.volume = 0;
		 move(); //沿着Z轴向前移动，注意，移动的时候不仅要考虑前面的方向，还要考虑目标战势的位置。
        }
    }

 	public void LateUpdate(){
	    // A dead aircraft (type 2, 3 or 4) rolls at 90 * rot_speed² degrees per second, in the
	    // direction of rand_dead, and drops 2 units per second. With rot_speed 2 that is 360°/s.
	    if (hp <= 0 )
          if (type == 2 ||type == 3 || type == 4){ //只有是飞机的时候才会出现旋转下落的效果。
		     Vector3 angles = transform.localEulerAngles;
		     angles.z += Time.deltaTime * 90 * rot_speed * rot_speed * rand_dead;
		     transform.localEulerAngles = angles;
             Vector3 pos = transform.position;
             pos.y -= Time.deltaTime * 2; //快速下坠	
             transform.position = pos;
		  }
	}

    public void move(){ //负责移动
         // Moves along the current facing in world space, scaled by the eased move_speed.
         transform.Translate(transform.forward * Time.deltaTime * move_speed , Space.World ); //world 表示转动的时候还是按照世界的方向
    }

    public void air_fly(){ //飞机专用，飞机的上下起伏和高度保持，代表地对空武器
        Vector3 pos = transform.position;
        // Adds a cosine bob whose rate depends on air_speed and whose phase depends on rand_zhi.
        // Unless the unit is falling (action 3), it is then eased back toward its cruise height
        // area.
        pos.y += Mathf.Cos((Time.time + rand_zhi) * air_speed) * Time.deltaTime * 0.8f;
        transform.position = pos;
        if (action !=3) {
            pos = transform.position;
            pos.y = Mathf.Lerp(transform.position.y , area , Time.deltaTime * 2); //一直上升到属于自己的高度后就稳定
            transform.position = pos;
        }
    }

    public void fire() //开火 ，并且传入自己的战车属性类型，发射的炮弹类型不一样
    {
        // Runs on the InvokeRepeating timer, but deals damage only while in the firing state with
        // a live target. The target must have a weapon_con, because enemy_con is used without a
        // null check.
        if (action == 2 && cur_enemy) //当目前行为是开火
        {
            weapon_con enemy_con = cur_enemy.GetComponent("weapon_con") as weapon_con; //获取敌人的角色属性 主要是专用攻击对象
	        if (enemy_con.hp > 0 ) { //时刻检测对象，有时候敌人会突然死掉
                // Damage is the base value plus a random extra of up to 50%, truncated. For
                // example, ground_damage 10 gives 10..14 (15 only if Random.value is exactly 1).
                // The coroutine runs on the target's component, so its lifetime belongs to the
                // target. This test uses y < 1, while the search in ai uses y <= 1.
                if (cur_enemy.transform.position.y < 1) //对方是地面单位
                     enemy_con.StartCoroutine(enemy_con.got_damage((int) (this.ground_damage + this.ground_damage * Random.value * 0.5f), type)); //对命中对象应用伤害
                else //对方是空中单位
                     enemy_con.StartCoroutine(enemy_con.got_damage( (int) (this.air_damage + this.air_damage * Random.value * 0.5f) , type)); //传入敌人的类型
          		StartCoroutine(weapon_effect());
            }
        }
    }


    public IEnumerator weapon_effect()
    {
        GameObject clone_bomb_tank = null;
        // Types 1, 3 and 4 kick body back by 0.2 for a recoil and play their firing sound. The
        // reset near the end of this method puts body back at z = 0.
        if (type == 1 || type == 4 || type == 3) { //重型敌人 ，战略导弹都可以晃动效果
            Vector3 body_pos = body.transform.localPosition;
            body_pos.z = body.transform.localPosition.z - 0.2f;
            body.transform.localPosition = body_pos;
			if (this.audio) {
                this.audio.volume = 1;
                this.audio.Play();
            }
        }


        if (fire_effect.renderer) fire_effect.renderer.enabled = true; else fire_effect.SetActive(true);//扔出两道弹光表示发射
        // A type 4 unit aims its flash at the target and spawns a hit effect there. The effect is
        // offset by up to ±1 on the ground axes, or on all axes for an air target. The 0.4 s wait
        // keeps the flash visible longer than for other types.
        if (type == 4 ) { //战略导弹
                 fire_effect.transform.forward = cur_enemy.transform.position - fire_effect.transform.position; 
                if (cur_enemy.transform.position.y < 1) { //对方是地面单位
                clone_bomb_tank = Instantiate(bomb_tank, cur_enemy.transform.position, transform.rotation) as GameObject; //播放命中对方以后的专用效果
				 clone_bomb_tank.transform.position = clone_bomb_tank.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想4发都集中在一个点上
                clone_bomb_tank.SetActive(true);
                 }
                else //对方是空中
                { 
                clone_bomb_tank = Instantiate(bomb_air, cur_enemy.transform.position, transform.rotation) as GameObject; //播放命中对方以后的专用效果
                clone_bomb_tank.transform.position = clone_bomb_tank.transform.position + new Vector3(Random.value * 2 - 1 , Random.value * 2 - 1 , Random.value * 2 - 1); ////不想4发都集中在一个点上
                clone_bomb_tank.SetActive(true);
                 }
            yield return new WaitForSeconds(0.4f);
        }
        else if (type == 3) //战略轰炸机
        {
             // The target is set before cloning, and the clone is offset one unit in local x and
             // launched facing the unit's right side.
             daodan_con.target = cur_enemy;
            GameObject clone_daodan = Instantiate(daodan , daodan.transform.position , daodan.transform.rotation) as GameObject;
            Vector3 daodan_pos = clone_daodan.transform.localPosition;
            daodan_pos.x += 1;
            clone_daodan.transform.localPosition = daodan_pos;
            clone_daodan.transform.forward = transform.right;
            clone_daodan.SetActive(true);
            clone_daodan.audio.enabled = false; //禁用音效
        }
        // The flash shows for 0.05 s, then it is hidden and any recoil offset on body is cleared.
        yield return new WaitForSeconds(0.05f);
        if (fire_effect.renderer) fire_effect.renderer.enabled = false; else fire_effect.SetActive(false); 
        if (body.transform.localPosition.z != 0) {
            Vector3 reset_pos = body.transform.localPosition;
            reset_pos.z = 0;
            body.transform.localPosition = reset_pos;
        }

        // Heavy units get a second hit effect after the flash, if they still have a target.
        if (type == 1 && cur_enemy) //再播放一次效果
        {
            clone_bomb_tank = Instantiate(bomb_tank, cur_enemy.transform.position, transform.rotation) as GameObject; //播放命中对方以后的专用效果
  			clone_bomb_tank.transform.position = clone_bomb_tank.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想都集中在一个点上
            clone_bomb_tank.SetActive(true);
        }

    }

 public IEnumerator got_damage(int damage_in , int enemy_type){
        // Hits are ignored while falling or once dead, so overlapping hits cannot trigger a second
        // death. Aircraft (types 2, 3 and 4) explode as soon as hp reaches 0 and then start
        // go_dead. Type 4 adds two more blasts 0.1 s apart, each within ±5 units on every axis.
        if (action != 3 && hp > 0) { //没死，才能受伤
            hp -= damage_in;
            StartCoroutine( been_hit(enemy_type) ); //播放后坐，闪电效果
            if (hp <= 0)
                if (type == 2 || type == 3 || type == 4) { //重型敌人 战略 空天伞直接爆炸
                    GameObject clone_bomb_air = Instantiate(bomb_air, this.transform.position, this.transform.rotation) as GameObject;
                    clone_bomb_air.SetActive(true);
                    if (type == 4) { //连爆
                        yield return new WaitForSeconds(0.1f);
                        clone_bomb_air = Instantiate(bomb_air, this.transform.position, this.transform.rotation) as GameObject;
                        clone_bomb_air.transform.position = clone_bomb_air.transform.position + new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1) * 5;
                        clone_bomb_air.SetActive(true);
                        yield return new WaitForSeconds(0.1f);
                        clone_bomb_air = Instantiate(bomb_air, this.transform.position, this.transform.rotation) as GameObject;
                        clone_bomb_air.transform.position = clone_bomb_air.transform.position + new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1) * 5;
                        clone_bomb_air.SetActive(true);
                    }
                   StartCoroutine(this.go_dead()); //否则就直接死亡
                }
        }
    }


       public IEnumerator been_hit(int enemy_type){
        // After 0.2 s, body is pushed back by 0.2 if the attacker is type 1 or 4. It is pushed
        // back by 0.1 if the attacker is type 2 and this unit is not type 0. Bases never move. The
        // later wait and reset run for every type.
        yield return new WaitForSeconds(0.2f);
        if (this.type != 5) //基地不后退
           if (enemy_type == 1 || enemy_type == 4) { //被重型或者战略导弹击中，身体往后晃动
                Vector3 body_pos = body.transform.localPosition;
                body_pos.z = body.transform.localPosition.z - 0.2f;
                body.transform.localPosition = body_pos;
            }
            else if (enemy_type == 2) { //被对空轰炸机击中，炮塔后坐
                if (this.type != 0) {
                    Vector3 body_pos = body.transform.localPosition;
                    body_pos.z = body.transform.localPosition.z - 0.1f;
                    body.transform.localPosition = body_pos;
                }
            }
            yield return new WaitForSeconds(0.1f);
        if (body.transform.localPosition.z != 0) {
            Vector3 reset_pos = body.transform.localPosition;
            reset_pos.z = 0;
            body.transform.localPosition = reset_pos;
        }
    }

   public IEnumerator go_dead() //死亡过程
    {
        GameObject clone_ground_bomb = null;//默认的爆炸效果
		this.gameObject.tag = "dead"; //扔出tag
        // Ground kills pay out and are destroyed at once: type 0 gives +1 shuijing and +1 score,
        // type 1 gives +3 and +3.
        if (type == 0) { //普通敌人
            clone_ground_bomb = Instantiate(bomb_tank, this.transform.position, this.transform.rotation) as GameObject;
			clone_ground_bomb.transform.position = clone_ground_bomb.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想都集中在一个点上
            clone_ground_bomb.SetActive(true);
			game_ui.shuijing += 1; //增加点数
            game_ui.score += 1; //增加点数
            Destroy(this.gameObject);
        }
        else if (type == 1) //重型敌人
        {
            clone_ground_bomb = Instantiate(bomb_ground, this.transform.position, this.transform.rotation) as GameObject;
			clone_ground_bomb.transform.position = clone_ground_bomb.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想都集中在一个点上
            clone_ground_bomb.SetActive(true);
			game_ui.shuijing += 3; //增加点数
            game_ui.score += 3; //增加点数
            Destroy(this.gameObject);
        }
        else if (type != 5 ) //空中单位往下坠落
        {   //按照当前反向往下一直坠落
            // An aircraft is levelled, given a random yaw within ±90 degrees and set to action 3.
            // It is only destroyed below 2 units high. Higher up this call just starts the fall,
            // and ai calls go_dead again later.
            dir = this.transform.forward;
            dir.y = 0;
            transform.forward = dir;
            Vector3 angles = transform.eulerAngles;
            angles.y += (Random.value * 2 - 1) * 90; //随机左右摔地
            transform.eulerAngles = angles;
            action = 3;//飞行状态,往下坠落
            if (transform.position.y < 2) { //摔进地面了 ， 强制设置为2是因为不要低于地面2米就炸毁
                // Rewards on impact are +4 shuijing and +3 score for type 2, +5 and +6 for type 3,
                // and +13 and +16 for type 4. The ground blast is scaled 3x for type 2 and 12x for
                // type 4.
                if (type == 2) { //炸毁效果
                    clone_ground_bomb = Instantiate(bomb_tank, this.transform.position, this.transform.rotation) as GameObject;
          			clone_ground_bomb.transform.position = clone_ground_bomb.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想都集中在一个点上
                    clone_ground_bomb.transform.localScale = new Vector3(3,3,3);
                    game_ui.shuijing += 4; //增加点数
                    game_ui.score += 3; //增加点数
                }
                else {
                    clone_ground_bomb = Instantiate(bomb_ground, this.transform.position, this.transform.rotation) as GameObject;
                    clone_ground_bomb.transform.position = clone_ground_bomb.transform.position + new Vector3(Random.value * 2 - 1 , 0 , Random.value * 2 - 1); ////不想都集中在一个点上
                    if (type == 3) { //战略轰炸机的不一样
                        game_ui.shuijing += 5; //增加点数
                        game_ui.score += 6; //增加点数
                    }else{
                        game_ui.shuijing += 13; //增加点数
                        game_ui.score += 16; //增加点数
                    }
                }
                if (type == 4) //巨型 
                    clone_ground_bomb.transform.localScale = new Vector3(12,12,12);
                clone_ground_bomb.SetActive(true);
                Destroy(this.gameObject);
            }
        } else if (type == 5){ //类型5 是基地。必须处理基地死亡才算是结束游戏
			// Losing the base moves the camera focus onto it, waits 2 s, then hands off to
			// game_ui.battle_end before the final 6x explosion.
			cam_look.position = transform.position + Vector3.up; //瞄准基地
			Vector3 cam_pos = cam.position;
			cam_pos.y = 10;
			cam.position = cam_pos;
			yield return new WaitForSeconds(2);
			game_ui.StartCoroutine(game_ui.battle_end()); //开始游戏结束过程
			clone_ground_bomb = Instantiate(bomb_ground , transform.position , transform.rotation ) as GameObject;
			clone_ground_bomb.transform.localScale = new Vector3(6,6,6);
			clone_ground_bomb.SetActive(true);
			Destroy(this.gameObject);
		}
    }

    public void Main() {
        //防止一群虫子一样的开火，所以一样通行检测
        InvokeRepeating("ai" , Random.value , 1);
        InvokeRepeating("fire" , Random.value * fire_speed , fire_speed);
    }

}
