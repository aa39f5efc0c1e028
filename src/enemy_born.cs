/*
 * Spawns waves of random enemy prefabs at one random spawn point while the base exists, parenting
 * them under this object so its child count caps the total.
 */
using UnityEngine;

[System.Serializable]
public class enemy_born : MonoBehaviour
{
	public	 GameObject @base;
	public	 Transform[] born_pos;
	public	 GameObject[] enemy_all;
	public	 int max_enemy;
	public	 int enemy_type;
	
	public virtual   void Start () 
	{
	}
	
	public virtual   void born_enemy () 
	{
		if (@base && transform.childCount <= 80)
		{
			Transform revival = born_pos[UnityEngine.Random.Range(0, born_pos.Length)];
			enemy_type = (int)(Time.timeSinceLevelLoad / 10);
			// Wave size grows with time: at 65 seconds i runs 0 to 2, giving three enemies.
			for (int i = 0; i < Time.timeSinceLevelLoad / 30; i++)
			{
				GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(enemy_all[UnityEngine.Random.Range(0, enemy_all.Length)], revival.position + revival.right * Random.Range(- 25.3f, 25.3f), revival.rotation);
				enemy.transform.parent = transform;
				enemy.SetActive(true);
			}
		}
	}
	
	public virtual   void Main () 
	{
		InvokeRepeating("born_enemy", 5, 10);
	}
}
