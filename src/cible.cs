/*
 * Keeps a Target: while none is set, Update picks the nearest living info of another team from
 * easy.me.all_info through easy.proche, and target_distance then follows the distance to it. A
 * target that dies is kept; only a null or destroyed one starts a new search.
 */
using UnityEngine;
using System.Collections.Generic;

public class cible : MonoBehaviour
{
    public GameObject Target;
    public float target_distance;
    void Update()
    {
        if (Target == null)
        {
            // The nearest living character of another team becomes the target.
            info mine = GetComponentInChildren<info>();
            // Null entries and dead characters are skipped, so a destroyed character left in
            // all_info does no harm here.
            List<GameObject> others = new List<GameObject>();
            foreach (info i in easy.me.all_info)
            {
                if (i != null && !i.dead && i.team != mine.team)
                {
                    others.Add(i.gameObject);
                }
            }
            Target = easy.me.proche(others, transform.position);
        }
        if (Target != null)
        {
            target_distance = Vector3.Distance(transform.position, Target.transform.position);
        }
    }
}
