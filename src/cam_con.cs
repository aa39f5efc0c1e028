/*
 * Drives an orbit camera around a pivot transform, cam_look. Update turns pointer input into drag
 * vectors while weapon_con.hp is above zero. A mouse or one-finger drag fills cam_dir, which
 * orbits and raises or lowers the camera. A two-finger gesture zooms the field of view and pans
 * both pivot and camera across the ground plane. LateUpdate then keeps the pivot within soft
 * bounds and bands the camera height. It also eases the camera toward cam_dis from the pivot,
 * applies the orbit, and faces the pivot.
 */
using UnityEngine;

[System.Serializable]
public class cam_con : MonoBehaviour
{
    public weapon_con weapon_con;
    public float cam_range;
    public float cam_dis;
    public float cam_view;
    public float cam_height;
    public float cam_low;
    public Vector2 cam_dir;
    public Vector2 cam_org;
    public float rot_speed;
    public Vector2 move_org;
    public Vector2 move_dir;
    public float touch_range;
    public Transform cam_look;
    public Vector2 touch_center;
    public float touch_length;
    public float startlength;
    public float touchlength;
    public virtual void Start()
    {
        cam_dir = Vector2.zero;
        // Zooming continues from the field of view the camera already has rather than from zero.
        cam_view = camera.fieldOfView;
    }
    public virtual void Update()
    {
        if(weapon_con.hp > 0)
        {
            if(Input.touchCount == 0)
            {
                if(Input.GetMouseButtonDown(0))
                {
                    cam_org = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    cam_dir = Vector2.zero;
                }
                if(Input.GetMouseButton(0))
                {
                    // The drag origin trails the pointer at deltaTime*0.5 of the gap per frame, so
                    // cam_dir is the offset from a lagging origin. At 0.02 s frames the origin
                    // closes 1% per frame, so holding still slowly stops the orbit.
                    cam_org = Vector2.Lerp(cam_org, new Vector2(Input.mousePosition.x, Input.mousePosition.y), Time.deltaTime * 0.5f);
                    cam_dir = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - cam_org;
                }
                if(Input.GetMouseButtonUp(0))
                {
                    cam_dir = Vector2.zero;
                    cam_org = Vector2.zero;
                }
            }
            else if(Input.touchCount == 1)
            {
                if(Input.touches[0].phase == TouchPhase.Began)
                {
                    cam_org = Input.touches[0].position;
                    cam_dir = Vector2.zero;
                }
                cam_org = Vector2.Lerp(cam_org, Input.touches[0].position, Time.deltaTime * 0.5f);
                cam_dir = Input.touches[0].position - cam_org;
                // Ending the last touch also clears the pan vectors, so no pan left from an
                // earlier two-finger gesture carries on.
                if(Input.touches[0].phase == TouchPhase.Ended)
                {
                    cam_dir = Vector2.zero;
                    cam_org = Vector2.zero;
                    move_dir = Vector2.zero;
                    move_org = Vector2.zero;
                }
            }
            else if(Input.touchCount == 2)
            {
                // Whichever finger has just landed, the pan origin and pinch baseline restart from
                // the current pair, so adding a finger does not cause a jump.
                if(Input.touches[0].phase == TouchPhase.Began)
                {
                    move_org = (Input.touches[0].position + Input.touches[1].position) * 0.5f;
                    move_dir = Vector2.zero;
                    startlength = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                }
                if(Input.touches[1].phase == TouchPhase.Began)
                {
                    move_org = (Input.touches[0].position + Input.touches[1].position) * 0.5f;
                    move_dir = Vector2.zero;
                    startlength = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                }
                touchlength = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                // The baseline drifts toward the current spread, so a pinch held still stops
                // zooming after a while.
                startlength = Mathf.Lerp(startlength, touchlength, Time.deltaTime * 0.5f);
                // The dead zone is 4% of screen width, for example 40 px on a 1000 px screen.
                // Spreading the fingers narrows the view at 42 degrees/s, and pinching widens it
                // at 22 degrees/s.
                if(touchlength > startlength + Screen.width * 0.04f)
                cam_view += -42 * Time.deltaTime;
                else if(touchlength < startlength - Screen.width * 0.04f)
                cam_view += 22 * Time.deltaTime;
                if(cam_view > 85)
                cam_view = 85;
                else if(cam_view < 20)
                cam_view = 20;
                camera.fieldOfView = cam_view;
                touch_center = (Input.touches[0].position + Input.touches[1].position) * 0.5f;
                move_org = Vector2.Lerp(move_org, touch_center, Time.deltaTime * 0.5f);
                move_dir = touch_center - move_org;
                // The screen-space pan maps to the camera's local x and z, then is flattened to y
                // = 0 so panning stays horizontal.
                cam_look.forward = transform.TransformDirection(new Vector3(move_dir.x, 0, move_dir.y));
                Vector3 look_forward = cam_look.forward;
                look_forward.y = 0;
                cam_look.forward = look_forward;
                // The pivot and camera move by the same world vector, so their relative offset is
                // kept. Speed scales with the pan magnitude times 0.4.
                cam_look.Translate(cam_look.forward * Time.deltaTime * move_dir.magnitude * 0.4f, Space.World);
                transform.Translate(cam_look.forward * Time.deltaTime * move_dir.magnitude * 0.4f, Space.World);
                // When one finger lifts, the remaining finger becomes the new drag origin so the
                // single-finger orbit starts without a jump.
                if(Input.touches[1].phase == TouchPhase.Ended)
                {
                    move_org = Vector2.zero;
                    move_dir = Vector2.zero;
                    cam_org = Input.touches[0].position;
                    cam_dir = Vector2.zero;
                }
                if(Input.touches[0].phase == TouchPhase.Ended)
                {
                    move_org = Vector2.zero;
                    move_dir = Vector2.zero;
                    cam_org = Input.touches[1].position;
                    cam_dir = Vector2.zero;
                }
            }
        }
        else
        {
            // At zero health all drag state is cleared, so LateUpdate's orbit and vertical terms
            // go to zero.
            move_org = Vector2.zero;
            move_dir = Vector2.zero;
            cam_org = Vector2.zero;
            cam_dir = Vector2.zero;
        }
    }
    public virtual void LateUpdate()
    {
        Vector3 look_pos;
        Vector3 cam_pos;
        // The bounds are soft. The x axis eases back to ±cam_range at rate deltaTime*4, while z
        // may reach twice cam_range before easing to 1.7 times it. With cam_range 10, a z of 21 is
        // pulled toward 17.
        if(cam_look.position.x > cam_range)
        {
            look_pos = cam_look.position;
            look_pos.x = Mathf.Lerp(cam_look.position.x, cam_range, Time.deltaTime * 4);
            cam_look.position = look_pos;
        }
        if(cam_look.position.x < -cam_range)
        {
            look_pos = cam_look.position;
            look_pos.x = Mathf.Lerp(cam_look.position.x, -cam_range, Time.deltaTime * 4);
            cam_look.position = look_pos;
        }
        if(cam_look.position.z > cam_range * 2)
        {
            look_pos = cam_look.position;
            look_pos.z = Mathf.Lerp(cam_look.position.z, cam_range * 1.7f, Time.deltaTime * 4);
            cam_look.position = look_pos;
        }
        if(cam_look.position.z < -cam_range * 2)
        {
            look_pos = cam_look.position;
            look_pos.z = Mathf.Lerp(cam_look.position.z, -cam_range * 1.7f, Time.deltaTime * 4);
            cam_look.position = look_pos;
        }
        look_pos = cam_look.position;
        // Pivot height falls as the camera rises. A camera at y 10 puts the pivot at 7 - 2 = 5.
        look_pos.y = 7 - transform.position.y * 0.2f;
        cam_look.position = look_pos;
        // The camera's height ceiling sits 0.9*cam_dis above the pivot.
        cam_height = cam_look.position.y + cam_dis * 0.9f;
        // There are three height bands. Below cam_low the camera is pulled up quickly (rate 30),
        // and above cam_height it is pulled down (rate 15). In every band a vertical drag moves
        // the camera opposite to cam_dir.y.
        if(transform.position.y <= cam_low)
        {
            cam_pos = transform.position;
            cam_pos.y = Mathf.Lerp(transform.position.y, cam_low, Time.deltaTime * 30);
            transform.position = cam_pos;
            cam_pos = transform.position;
            cam_pos.y = transform.position.y + -cam_dir.y * Time.deltaTime * rot_speed * 0.4f;
            transform.position = cam_pos;
        }
        else if(transform.position.y < cam_height && transform.position.y > cam_low)
        {
            cam_pos = transform.position;
            cam_pos.y = transform.position.y + -cam_dir.y * Time.deltaTime * rot_speed * 0.4f;
            transform.position = cam_pos;
        }
        else if(transform.position.y >= cam_height)
        {
            cam_pos = transform.position;
            cam_pos.y = Mathf.Lerp(transform.position.y, cam_height, Time.deltaTime * 15);
            transform.position = cam_pos;
            cam_pos = transform.position;
            cam_pos.y = transform.position.y + -cam_dir.y * Time.deltaTime * rot_speed * 0.4f;
            transform.position = cam_pos;
        }
        // Forward still points at the pivot from the last LookAt, so the camera moves in when too
        // far and back when too close. With distance 12, cam_dis 10 and dt 0.02, it moves 0.8
        // units inward.
        transform.position = transform.position + transform.forward * (Vector3.Distance(transform.position, cam_look.position) - cam_dis) * Time.deltaTime * 20;
        // A horizontal drag orbits about world up through the pivot at cam_dir.x*rot_speed degrees
        // per second.
        transform.RotateAround(cam_look.position, Vector3.up, Time.deltaTime * cam_dir.x * rot_speed);
        // Facing the pivot last makes the view match the final position. It also sets the forward
        // used by the distance step on the next frame.
        transform.LookAt(cam_look.position);
    }
}
