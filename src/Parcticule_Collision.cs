/*
 * Turns particle hits into damage and, optionally, physical pushes. OnEnable restricts the
 * particle system's collisions to layerMask. Each reported collision event then damages the info
 * component under the hit object's root. With rig_boost set, it also pushes the hit Rigidbody.
 */
using UnityEngine;
using System.Collections.Generic;

public class Parcticule_Collision : MonoBehaviour
{
    public bool debug;
    private List<ParticleCollisionEvent> collisionEvents;
    private ParticleSystem ps;
    public LayerMask layerMask;
    public bool rig_boost;
    public float dmg = 1;
    void Start()
    {
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnEnable()
    {
        ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            var main = ps.collision;
            // The collision module is a struct-like accessor. Setting collidesWith through the
            // copy still changes the particle system.
            main.collidesWith = layerMask;
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if (debug)
        {
            Debug.Log("Particule_Collision" + other.name);
        }
        // Fills the reusable list and returns the event count for this object only.
        int collisionEventCount = ParticlePhysicsExtensions.GetCollisionEvents(ps, other, collisionEvents);
        for (int i = 0; i < collisionEventCount; i++)
        {
            if (other.transform.root.GetComponentInChildren<info>() != null)
            {
                if (debug)
                {
                    Debug.Log("Info" + other.name);
                }
                // Damage is applied once per event, not once per call. Three particles hitting in
                // one step with dmg 1 deliver 3 damage.
                other.transform.root.GetComponentInChildren<info>().takethis(dmg);
            }
            if (rig_boost)
            {
                var rb = other.GetComponent<Rigidbody>();
                if (rb)
                {
                    Vector3 pos = collisionEvents[i].intersection;
                    // The push has a fixed magnitude of 50 along the particle's travel direction,
                    // whatever the particle's speed.
                    Vector3 force = collisionEvents[i].velocity.normalized * 50;
                    rb.AddForceAtPosition(force, pos);
                }
            }
        }
    }
}
