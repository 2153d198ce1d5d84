/*
 * Turns this bone toward the root's current target when the target is roughly in front, and hands
 * the bone to the IK component as the right-hand goal. Otherwise it clears that goal, so the hand
 * is released.
 */
using UnityEngine;

public class LookAtCloseTarget : MonoBehaviour
{
    public cible cc;
    public Myik ikk;
    public Vector3 offset;
    // Use this for initialization
    void Start()
    {
        // Both references come from the root object. If they are missing there, any values
        // assigned in the Inspector are kept.
        if (transform.root.GetComponent<cible>() != null)
        {
            cc = transform.root.GetComponent<cible>();
        }
        if (transform.root.GetComponent<Myik>() != null)
        {
            ikk = transform.root.GetComponent<Myik>();
        }
    }
    public float angle;
    // Update is called once per frame
    void Update()
    {
        if (cc != null && cc.Target != null)
        {
            Vector3 dirToTarget = transform.root.InverseTransformPoint(cc.Target.transform.position);
            // Gives the target's yaw relative to the root's forward axis. For example, a local
            // point (1, 0, 1) gives 45°, which is inside the ±50° cone.
            angle = Mathf.Atan2(dirToTarget.x, dirToTarget.z) * Mathf.Rad2Deg;

            if (Mathf.Abs(angle) < 50)
            {
                transform.LookAt(cc.Target.transform.position + offset);
                ikk.hand_droite = transform;
            }
            else
            {
                ikk.hand_droite = null;
            }
        }
        else
        {
            ikk.hand_droite = null;
        }
    }
}
