/*
 * Flies a projectile that steers toward target each frame. After a random 0.7 to 1.7 seconds it
 * spawns an active copy of air_bomb and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class daodan_con : MonoBehaviour
{
    public GameObject air_bomb;
    public GameObject target;
    public float speed;
    public Vector3 daodan_dir;
    public float random_zhi;
    public virtual IEnumerator Start()
    {
        random_zhi = Random.value;
        // A larger random value gives a slower speed, 15 down to 7, and a longer flight.
        speed = 15 - random_zhi * 8;
        yield return new WaitForSeconds(0.7f + random_zhi);
        GameObject clone_air_bomb = (GameObject)Instantiate(air_bomb, transform.position, transform.rotation);
        clone_air_bomb.SetActive(true);
        Destroy(gameObject);
    }
    public virtual void Update()
    {
        if(target)
        {
            // The aim point is one unit above the target's position.
            daodan_dir = target.transform.position + new Vector3(0, 1, 0) - transform.position;
            transform.forward = Vector3.MoveTowards(transform.forward, daodan_dir, Time.deltaTime * 20);
        }
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }
}
