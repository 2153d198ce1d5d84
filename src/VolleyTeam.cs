/*
 * Runs the flow of a volleyball rally. Start gathers every player, aims the ball at a random point
 * in the opposing team's zone and serves it. Shoot handles a player hitting the ball: it sets the
 * shot's strength and angle and re-aims at the other side. reset restores a new rally. Update
 * sends the player nearest the predicted landing point toward it while the ball is live. Pos is
 * the shared aim point, and ballon.Shoot presumably reads it after each move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class VolleyTeam : MonoBehaviour
{
    public bool ready;
    public VolleyPlayer WhoPlay;
    public bool TeamPlay;
    public int teamplay;
    public team[] tt;
    public Transform Pos;
    public Ballon ballon;
    private List<GameObject> allplayer = new List<GameObject>();
    private List<VolleyPlayer> volley_Player = new List<VolleyPlayer>();
    public int atk = 3;
    IEnumerator Start()
    {
        foreach(team t in tt)
        {
            foreach (GameObject g in t.obj)
            {
                allplayer.Add(g);
            }
        }
        ballon = FindObjectOfType<Ballon>();
        volley_Player = FindObjectsOfType<VolleyPlayer>().ToList();
        yield return new WaitForSeconds(0.5f);
        // The serve targets the team after teamplay, wrapping around. With two teams, team 0
        // serves into team 1's zone.
        Pos.transform.position = random_pos_in_bounds(tt[(teamplay + 1) % tt.Length].Zone);
        ballon.Shoot();
        WhoPlay.meca.Play("start");
        // The counter cycles 0, 1, 2. Starting from 3 it becomes 1. Every time it returns to 0,
        // serving passes to the next team.
        atk = (atk + 1) % 3;
        if (atk == 0)
        {
            teamplay = (teamplay + 1) % tt.Length;
        }
    }
    public void Shoot(VolleyPlayer player)
    {
        Debug.Log("Shoot " + player.name);
        // The same player cannot hit twice in a row. A repeat touch is ignored until someone else
        // hits, or until reset clears the last shooter.
        if(ballon.Last_Player_Shoot != player.gameObject)
        {
            WhoPlay = player;
            ready = true;
            ballon.ready = true;
            player.meca.Play("HandsUp");
            ballon.follower = true;
            if (player.iambot)
            {
                // Height bands pick the angle: above 5 up to 10, above 10, or 5 and below. Bots
                // get a random boost of 5–7 and a random angle shift of 50–99.
                if(player.transform.position.y > 5 && player.transform.position.y <= 10)
                {
                    ballon.boost = 5 + Random.Range(0, 3);
                    ballon.offset_rotation.y = 150 - Random.Range(50, 100);
                }
                else if (player.transform.position.y > 10)
                {
                    ballon.boost = 5 + Random.Range(0, 3);
                    ballon.offset_rotation.y = 100 - Random.Range(50, 100);
                }
                else
                {
                    ballon.boost = 5 + Random.Range(0, 3);
                    ballon.offset_rotation.y = 150 + Random.Range(50, 100);
                }
            }
            else
            {
                if (player.transform.position.y > 5 && player.transform.position.y <= 10)
                {
                    // Human shots scale with GameManager's wood value. At a height of 7 and wood
                    // 40, the angle is 150 - 40 = 110.
                    ballon.boost = 5 + GameManager.me.wood / 25;
                    ballon.offset_rotation.y = 150 - (GameManager.me.wood);
                }
                else if (player.transform.position.y > 10)
                {
                    ballon.boost = 5 + GameManager.me.wood / 25;
                    ballon.offset_rotation.y = 100 - (GameManager.me.wood);
                }
                else
                {
                    ballon.boost = 5 + GameManager.me.wood/25;
                    ballon.offset_rotation.y = 150 + (GameManager.me.wood);
                }
            }
            // The ball always goes to the zone of the team after the hitter's own team, so with
            // two teams, 0 aims at 1 and 1 aims at 0.
            string t = tt[(player.team + 1) % tt.Length].Zone.name;
            Debug.Log("Zone Shoot Name" + t);
            Pos.transform.position = random_pos_in_bounds(tt[(player.team + 1) % tt.Length].Zone);
            ballon.Last_Player_Shoot = player.gameObject;
            ballon.Shoot();
        }
    }
    public void reset()
    {
        ballon.Last_Player_Shoot = null;
        ready = false;
        ballon.ready = false;
        teamplay = 0;
        atk = (atk + 1) % 3;
        // teamplay was just set to 0, so the reset aim is always the zone of team 1 modulo the
        // team count.
        Pos.transform.position = random_pos_in_bounds(tt[(teamplay + 1) % tt.Length].Zone);
        ballon.simulatePath();
        
        foreach (VolleyPlayer g in volley_Player)
        {
            g.Resest();
        }
    }
    /// <summary>
    /// Returns a point whose x and z lie inside the collider's world bounds, with y forced to 0. A
    /// zone spanning x 10–20 yields x in that range at ground level.
    /// </summary>
    public Vector3 random_pos_in_bounds(Collider c)
    {
        Vector3 res = Vector3.zero;
        Bounds b = c.bounds;
        Debug.Log(b.max.x);
        res.x += Random.Range(b.min.x,  b.max.x );
        res.y += Random.Range(b.min.y, b.max.z);
        res.z += Random.Range(b.min.z , b.max.z );
        res.y = 0;
        return res;
    }
    [System.Serializable]
    public class team
    {
        public GameObject[] obj;
        public Collider Zone;
    }
    void Update()
    {
        if (ready)
        {
            foreach (VolleyPlayer g in volley_Player)
            {
                // Players whose Ontime flag is false are sent back to their start positions every
                // frame.
                if (!g.Ontime)
                {
                    g.Target.transform.position = g.start_pos;
                }
            }
            // Searches every team member. The nearest one must carry a VolleyPlayer component, and
            // its target then moves to the ball's predicted hit point.
            GameObject nearest = easy.me.proche(allplayer, ballon.hit_point);
            nearest.GetComponent<VolleyPlayer>().Target.transform.position = ballon.hit_point;
        }
    }
}
