/*
 * After a three-second wait, every 0.1 seconds picks a "Respawn"-tagged object with Rand and, if
 * it is more than 40 units from easy.me.iam, creates an obj entry there as its child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Create_on_respawn : MonoBehaviour
{   public GameObject[]obj; 

    private IEnumerator Start()
    {
        yield  return new WaitForSeconds(3); 
        InvokeRepeating ("repeat",.1F,.1F);
    }
	public void repeat() {
        GameObject[] gos = GameObject.FindGameObjectsWithTag ("Respawn");
        if (gos.Length == 0) {
            return;
        } 
        GameObject m = gos.Rand();
        if (Vector3.Distance (m.transform.position, easy.me.iam.transform.position) > 40)
        {
            GameObject e = Instantiate(obj.Rand(), m.transform.position, m.transform.rotation);
            e.transform.SetParent(m.transform);
            // Untagging drops the point from later tag searches, so each spawn point is filled at
            // most once.
            m.tag = "Untagged";
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
