/*
 * Throws the ball in an arc that lands on the scene's VolleyTeam Pos, with its own gravity, moving
 * it in FixedUpdate and calling VolleyTeam.reset once it lands. Shoot sets the launch speed, then
 * simulatePath replays the same step from the current position to store the landing point in
 * hit_point. Because both use step, the prediction matches the real flight as long as nothing else
 * moves the ball.
 */
using UnityEngine;

public class Ballon : MonoBehaviour
{
    public GameObject Last_Player_Shoot;
    public bool ready;
    public bool follower;
    public float boost = 5;
    public Vector3 offset_rotation;
    public Vector3 hit_point;
    public float Gravity = 9.8f;
    Vector3 speed;
    float ground;
    bool fly;

    // Launched in an arc that comes down on the VolleyTeam's Pos, boost being the speed over the ground.
    public void Shoot()
    {
        Vector3 to = FindObjectOfType<VolleyTeam>().Pos.position;
        Vector3 flat = to - transform.position;
        flat.y = 0;
        // Flight time is the flat distance divided by boost, but at least 0.5 s: 10 units at boost
        // 5 give t = 2.
        float t = Mathf.Max(flat.magnitude / boost, 0.5f);
        speed = flat / t;
        // Chosen so the height at time t equals to.y: with equal heights, t = 2 and gravity 9.8
        // give 9.8 upward.
        speed.y = (to.y - transform.position.y + Gravity * t * t / 2) / t;
        ground = to.y;
        fly = true;
        simulatePath();
    }
    // Steps the flight until the ball comes down: that is where it lands.
    public void simulatePath()
    {
        Vector3 p = transform.position;
        Vector3 v = speed;
        for (int i = 0; i < 5000 && !step(ref p, ref v); i++)
        {
        }
        hit_point = p;
    }
    bool step(ref Vector3 p, ref Vector3 v)
    {
        v.y -= Gravity * Time.fixedDeltaTime;
        p += v * Time.fixedDeltaTime;
        // Only a downward crossing ends the flight, so a throw that starts at or below ground is
        // not stopped at once.
        if (p.y <= ground && v.y < 0)
        {
            p.y = ground;
            return true;
        }
        return false;
    }
    void FixedUpdate()
    {
        if (!fly)
        {
            return;
        }
        Vector3 p = transform.position;
        fly = !step(ref p, ref speed);
        transform.position = p;
        transform.rotation = transform.rotation * Quaternion.Euler(offset_rotation * Time.fixedDeltaTime);
        if (!fly)
        {
            FindObjectOfType<VolleyTeam>().reset();
        }
    }
}
