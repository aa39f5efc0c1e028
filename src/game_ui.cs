/*
 * Runs an in-game HUD where the player spends the shared static shuijing counter to spawn one of
 * five unit prefabs, and handles pause, resume, return to menu and the end-of-battle score screen.
 * Each frame, Update raycasts from camera_ui. A press on a buy button that shuijing covers starts
 * born, while a release on pause, resume or main changes Time.timeScale or loads a scene. born
 * deducts the price, places a clone near reborn_pos and, after 0.2 s, shows its button again only
 * if shuijing still covers the price. check_button runs on the next_check countdown in Update and
 * keeps each buy button visible exactly when shuijing is at least its price.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class game_ui : MonoBehaviour
    {
        /// <summary>
        /// Prices are compared with shuijing in Update, born and check_button, and a unit is
        /// affordable when shuijing is greater than or equal to its price.
        /// </summary>
        public int car_price;
        public int tank_price;
        public int plane_price;
        public int air_price;
        public int ship_price;
        [NonSerialized]
        public static int shuijing;
        [NonSerialized]
        public static int score;
        public TextMesh shuijing_text;
        public GameObject car_button;
        public GameObject tank_button;
        public GameObject plane_button;
        public GameObject air_button;
        public GameObject ship_button;
        public GameObject pause_button;
        public GameObject resume_button;
        public GameObject main_button;
        public GameObject pause_bar;
        public Transform reborn_pos;
        public GameObject reborn_bar;
        public Camera camera_ui;
        public GameObject hide_all;
        public GameObject final_bar;
        public TextMesh score_text;
        public TextMesh best_text;
        public GameObject help_bar;
        public GameObject car;
        public GameObject tank;
        public GameObject plane;
        public GameObject air;
        public GameObject ship;
        public Transform grounp_g;
        /// <summary>
        /// Seconds left before Update next calls check_button. It counts down by Time.deltaTime, so
        /// it stays frozen while Time.timeScale is 0.
        /// </summary>
        public float next_check;
        
        /// <summary>
        /// Runs as a coroutine. It resets both statics, shows help_bar, hides the pause and final
        /// bars, and hides help_bar after 5 seconds of scaled time.
        /// </summary>
        public virtual IEnumerator Start()
        {
            help_bar.SetActive(true);
            score = 0;
            shuijing = 0;
            pause_bar.SetActive(false);
            final_bar.SetActive(false);
            next_check = 0;
            yield return new WaitForSeconds(5);
            help_bar.SetActive(false);
        }
        
        public virtual void Update()
        {
            // Only colliders within 100 units of camera_ui along this ray can be clicked.
            Ray ray = camera_ui.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 100))
            {
                // Purchases act on the button press, whereas the pause and menu buttons below act
                // on the release.
                if (Input.GetMouseButtonDown(0))
                {
                    if (hitInfo.collider.gameObject == car_button)
                    {
                        if (shuijing >= car_price)
                        {
                            StartCoroutine(born(0));
                            // Hides the pressed button so it can't be clicked again before born
                            // checks the price 0.2 s later.
                            hitInfo.collider.gameObject.SetActive(false);
                        }
                    }
                    else if (hitInfo.collider.gameObject == tank_button)
                    {
                        if (shuijing >= tank_price)
                        {
                            StartCoroutine(born(1));
                            hitInfo.collider.gameObject.SetActive(false);
                        }
                    }
                    else if (hitInfo.collider.gameObject == plane_button)
                    {
                        if (shuijing >= plane_price)
                        {
                            StartCoroutine(born(2));
                            hitInfo.collider.gameObject.SetActive(false);
                        }
                    }
                    else if (hitInfo.collider.gameObject == air_button)
                    {
                        if (shuijing >= air_price)
                        {
                            StartCoroutine(born(3));
                            hitInfo.collider.gameObject.SetActive(false);
                        }
                    }
                    else if (hitInfo.collider.gameObject == ship_button && shuijing >= ship_price)
                    {
                        StartCoroutine(born(4));
                        hitInfo.collider.gameObject.SetActive(false);
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (hitInfo.collider.gameObject == pause_button)
                    {
                        pause_button.SetActive(false);
                        pause_bar.SetActive(true);
                        reborn_bar.SetActive(false);
                        // Freezing time also pauses the WaitForSeconds calls in born and stops the
                        // next_check countdown.
                        Time.timeScale = 0;
                    }
                    else if (hitInfo.collider.gameObject == resume_button)
                    {
                        pause_button.SetActive(true);
                        pause_bar.SetActive(false);
                        reborn_bar.SetActive(true);
                        Time.timeScale = 1;
                    }
                    else if (hitInfo.collider.gameObject == main_button)
                    {
                        Time.timeScale = 1f;
                        load.levelname = "start";
                        Application.LoadLevel("load");
                    }
                }
            }
            // The clamp runs after click handling. For example, add_shuijing takes 500 to 677, and
            // the next frame caps it at 600.
            if (shuijing > 600)
            {
                shuijing = 600;
            }
            if (next_check <= 0)
            {
                check_button();
            }
            else
            {
                next_check -= Time.deltaTime;
            }
            // Shows the current count against the 600 cap, for example "423/600".
            shuijing_text.text = shuijing + "/600";
        }
        
        /// <summary>
        /// Each type value selects one prefab: 0 car, 1 tank, 2 plane, 3 air, 4 ship. The clone is
        /// created at once but is parented and activated only after the 0.2 s wait.
        /// </summary>
        public virtual IEnumerator born(int type)
        {
            // Pushes the next check_button call past the wait, so the periodic check doesn't show
            // the pressed button again while it is meant to stay hidden.
            next_check = 0.200f;
            GameObject new_clone = null;
            if (type == 0)
            {
                // The int Random.Range gives 10 to 19 units ahead of reborn_pos. The sideways
                // offset is up to 35.3 units for the car and 25.3 for every other type. For
                // example, 12 ahead and -8.5 to the side places the car 12 forward and 8.5 left.
                new_clone = (GameObject)UnityEngine.Object.Instantiate(car, reborn_pos.position + reborn_pos.forward * UnityEngine.Random.Range(10, 20) + reborn_pos.right * UnityEngine.Random.Range(-35.3f, 35.3f), car.transform.rotation);
                // The price is deducted immediately, before the wait. The caller has already
                // checked that shuijing covers it.
                shuijing -= car_price;
                // The wait uses scaled time, so a pause during this wait holds the button hidden
                // until play resumes.
                yield return new WaitForSeconds(0.200f);
                if (shuijing >= car_price)
                {
                    car_button.SetActive(true);
                }
                else
                {
                    car_button.SetActive(false);
                }
            }
            if (type == 1)
            {
                new_clone = (GameObject)UnityEngine.Object.Instantiate(tank, reborn_pos.position + reborn_pos.forward * UnityEngine.Random.Range(10, 20) + reborn_pos.right * UnityEngine.Random.Range(-25.3f, 25.3f), tank.transform.rotation);
                shuijing -= tank_price;
                yield return new WaitForSeconds(0.200f);
                if (shuijing >= tank_price)
                {
                    tank_button.SetActive(true);
                }
                else
                {
                    tank_button.SetActive(false);
                }
            }
            if (type == 2)
            {
                new_clone = (GameObject)UnityEngine.Object.Instantiate(plane, reborn_pos.position + reborn_pos.forward * UnityEngine.Random.Range(10, 20) + reborn_pos.right * UnityEngine.Random.Range(-25.3f, 25.3f), plane.transform.rotation);
                shuijing -= plane_price;
                yield return new WaitForSeconds(0.200f);
                if (shuijing >= plane_price)
                {
                    plane_button.SetActive(true);
                }
                else
                {
                    plane_button.SetActive(false);
                }
            }
            if (type == 3)
            {
                new_clone = (GameObject)UnityEngine.Object.Instantiate(air, reborn_pos.position + reborn_pos.forward * UnityEngine.Random.Range(10, 20) + reborn_pos.right * UnityEngine.Random.Range(-25.3f, 25.3f), air.transform.rotation);
                shuijing -= air_price;
                yield return new WaitForSeconds(0.200f);
                if (shuijing >= air_price)
                {
                    air_button.SetActive(true);
                }
                else
                {
                    air_button.SetActive(false);
                }
            }
            if (type == 4)
            {
                new_clone = (GameObject)UnityEngine.Object.Instantiate(ship, reborn_pos.position + reborn_pos.forward * UnityEngine.Random.Range(10, 20) + reborn_pos.right * UnityEngine.Random.Range(-25.3f, 25.3f), ship.transform.rotation);
                shuijing -= ship_price;
                yield return new WaitForSeconds(0.200f);
                if (shuijing >= ship_price)
                {
                    ship_button.SetActive(true);
                }
                else
                {
                    ship_button.SetActive(false);
                }
            }
            // Clones go under grounp_g. SetActive(true) shows the clone even if the prefab was
            // saved inactive.
            new_clone.transform.parent = grounp_g;
            new_clone.SetActive(true);
        }
        
        /// <summary>
        /// The five blocks are independent, so their order doesn't matter. Each one calls SetActive
        /// only when the button's state must change.
        /// </summary>
        public virtual void check_button()
        {
            if (shuijing >= ship_price)
            {
                if (!ship_button.activeSelf)
                {
                    ship_button.SetActive(true);
                }
            }
            else if (ship_button.activeSelf)
            {
                ship_button.SetActive(false);
            }
            if (shuijing >= air_price)
            {
                if (!air_button.activeSelf)
                {
                    air_button.SetActive(true);
                }
            }
            else if (air_button.activeSelf)
            {
                air_button.SetActive(false);
            }
            if (shuijing >= plane_price)
            {
                if (!plane_button.activeSelf)
                {
                    plane_button.SetActive(true);
                }
            }
            else if (plane_button.activeSelf)
            {
                plane_button.SetActive(false);
            }
            if (shuijing >= tank_price)
            {
                if (!tank_button.activeSelf)
                {
                    tank_button.SetActive(true);
                }
            }
            else if (tank_button.activeSelf)
            {
                tank_button.SetActive(false);
            }
            if (shuijing >= car_price)
            {
                if (!car_button.activeSelf)
                {
                    car_button.SetActive(true);
                }
            }
            else if (car_button.activeSelf)
            {
                car_button.SetActive(false);
            }
            // Schedules the next check 0.3 s later, so while not paused Update rechecks about
            // three times a second.
            next_check = 0.300f;
        }
        
        public virtual void add_shuijing()
        {
            // Adds a fixed 177 per call. Any excess over 600 is trimmed in Update.
            shuijing += 177;
        }
        
        public virtual IEnumerator battle_end()
        {
            // Adds 100 points per second since the level loaded, truncated by the int cast. For
            // example, a score of 50 at 42.78 s becomes 50 + 4278 = 4328.
            score = (int)(score + Time.timeSinceLevelLoad * 100);
            hide_all.SetActive(false);
            final_bar.SetActive(true);
            score_text.text = score.ToString("f0");
            // Shows the best stored before this run. GetInt gives 0 when "best" was never saved.
            // The stored value is raised only if the new score is higher.
            best_text.text = PlayerPrefs.GetInt("best").ToString();
            if (score > PlayerPrefs.GetInt("best"))
            {
                PlayerPrefs.SetInt("best", score);
            }
            // After 5 seconds of scaled time it returns through the "load" scene with "start" as
            // the target. While timeScale is 0 it never proceeds.
            yield return new WaitForSeconds(5);
            load.levelname = "start";
            Application.LoadLevel("load");
        }
        
        public virtual void Main()
        {
            // Once called, it runs add_shuijing after 1 second and then every 10 seconds.
            InvokeRepeating("add_shuijing", 1, 10);
        }
        
    }
