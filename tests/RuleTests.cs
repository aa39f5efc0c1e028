/*
 * Checks single rules that the job tests rely on: crystal spending and its cap, unit targeting,
 * hits and enemy spawning, and the camera's zoom limits and its lock once the base is down. Each
 * test starts a fresh battle through Play, forces one value such as a button state, a tag or the
 * base's hp, or calls ai directly, then reads the result.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class CrystalRules
{
    [Fact]
    public void Too_few_crystals_send_nothing_and_spend_nothing()
    {
        Play.Battle();
        Play.Until(1.1f);
        // The ship button is forced on so a press reaches the ship's purchase with only 177
        // crystals.
        Play.Ui.ship_button.SetActive(true);
        Engine.SetMouse(649, 53, true);
        Play.Frames(1);
        Assert.Equal(177, game_ui.shuijing);
        Assert.Null(Play.Find("ship(Clone)"));
    }

    [Fact]
    public void Crystals_stop_at_600()
    {
        Play.Battle();
        // Ticks at 1, 11, 21 and 31 s would give 4 × 177 = 708, which is held at 600.
        Play.Until(31.1f);
        Assert.Equal((600, "600/600"), (game_ui.shuijing, Play.Ui.shuijing_text.text));
    }
}

public class BattleRules
{
    [Fact]
    public void Units_target_only_what_their_fight_type_hits_on_the_other_side_and_drop_the_dying()
    {
        Play.Battle();
        GameObject[] enemies = Play.Get<enemy_born>("enemy_born").enemy_all;
        weapon_con car = Play.Spawn(Play.Ui.car, "grounp_g", 10, 0, 0);
        Play.Spawn(Play.Ui.tank, "grounp_g", 11, 0, 0);
        weapon_con plane = Play.Spawn(enemies[2], "enemy_born", 10, 15, 5);
        weapon_con enemyCar = Play.Spawn(enemies[0], "enemy_born", 10, 0, 25);
        // Search sets a fight_type, clears the current target and runs one ai pass.
        void Search(int fight_type)
        {
            (car.fight_type, car.cur_enemy) = (fight_type, null);
            car.ai();
        }
        // With fight_type 0 the car picks the enemy car at distance 25 though the plane is nearer,
        // at about 15.8, and ignores its own tank beside it.
        Search(0);
        Assert.Equal(enemyCar.gameObject, car.cur_enemy);
        enemyCar.transform.position = new Vector3(10, 0, 3);
        // Moved to z 3, the enemy car is now the nearest, yet fight_type 1 still picks the plane.
        Search(1);
        Assert.Equal(plane.gameObject, car.cur_enemy);
        // fight_type 2 accepts either kind and picks the nearer enemy car.
        Search(2);
        Assert.Equal(enemyCar.gameObject, car.cur_enemy);
        // Tagging the target dead makes the next ai pass switch to the plane, even though
        // cur_enemy was not cleared.
        enemyCar.gameObject.tag = "dead";
        car.ai();
        Assert.Equal(plane.gameObject, car.cur_enemy);
    }

    [Fact]
    public void A_heavy_hit_pushes_the_body_back_and_a_unit_below_half_hp_smokes()
    {
        Play.Battle();
        weapon_con tank = Play.Spawn(Play.Ui.tank, "grounp_g", 0, 0, -10);
        // After 7 frames the body sits 0.2 back on z, and by 11 frames it is home again.
        tank.StartCoroutine(tank.got_damage(50, 1));
        Play.Frames(7);
        Assert.Equal(-0.2f, tank.body.transform.localPosition.z, 3);
        Play.Frames(4);
        Assert.Equal(0, tank.body.transform.localPosition.z);
        Play.Frames(30);
        // The test expects smork to be emitting by the end.
        Assert.True(tank.smork.particleEmitter.emit);
    }

    [Fact]
    public void No_enemies_come_once_the_base_is_gone()
    {
        Play.Battle();
        // With the base destroyed before 5 s, the first wave never spawns.
        Object.Destroy(Play.Find("base"));
        Play.Until(5.1f);
        Assert.DoesNotContain(Engine.objects, g => g.name.StartsWith("enemy ") && g.name.EndsWith("(Clone)"));
    }
}

public class CameraRules
{
    [Fact]
    public void The_pinch_zoom_stays_within_20_and_85()
    {
        Play.Battle();
        Camera camera = Play.Find("Main Camera").camera;
        Engine.SetTouches(new Vector2(350, 240), new Vector2(450, 240));
        Play.Frames(3);
        Engine.SetTouches(new Vector2(100, 240), new Vector2(700, 240));
        // Spreading wide for 90 frames drives fieldOfView to the 20 floor, then a close pinch for
        // 120 frames drives it to the 85 ceiling.
        Play.Frames(90);
        Assert.Equal(20, camera.fieldOfView);
        Engine.SetTouches(new Vector2(390, 240), new Vector2(410, 240));
        Play.Frames(120);
        Assert.Equal(85, camera.fieldOfView);
    }

    [Fact]
    public void No_input_steers_once_the_base_has_no_hp()
    {
        Play.Battle();
        var con = Play.Get<cam_con>("Main Camera");
        // Setting hp to 0 is enough to lock steering: a drag leaves cam_dir at zero and a pinch
        // leaves fieldOfView at 60.
        Play.Get<weapon_con>("base").hp = 0;
        Engine.SetMouse(400, 240, true);
        Play.Frames(3);
        Engine.SetMouse(600, 300, true);
        Play.Frames(10);
        Assert.Equal(Vector2.zero, con.cam_dir);
        Engine.SetMouse(600, 300, false);
        Engine.SetTouches(new Vector2(350, 240), new Vector2(450, 240));
        Play.Frames(3);
        Engine.SetTouches(new Vector2(100, 240), new Vector2(700, 240));
        Play.Frames(15);
        Assert.Equal(60, con.camera.fieldOfView);
    }
}
