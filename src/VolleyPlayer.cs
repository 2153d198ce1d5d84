/*
 * Stores Target's position at Start and puts it back in Resest. When a Ballon's collider touches
 * this one, it asks the scene's VolleyTeam to shoot on this player's behalf.
 */
using UnityEngine;

public class VolleyPlayer : MonoBehaviour
{
    public Animator meca;
    public bool iambot;
    public int team;
    public GameObject Target;
    public Vector3 start_pos;
    public bool Ontime;
    void Start()
    {
        start_pos = Target.transform.position;
    }
    public void Resest()
    {
        Target.transform.position = start_pos;
    }
    public void OnCollisionEnter(Collision o)
    {
        if (o.gameObject.GetComponent<Ballon>() != null)
        {
            FindObjectOfType<VolleyTeam>().Shoot(this);
        }
    }
}
