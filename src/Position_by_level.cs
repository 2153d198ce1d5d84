/*
 * Scatters a set of objects randomly while stacking them upward, using a random sequence seeded by
 * the level number. The same level therefore gives the same layout. Each object's x and z get
 * random offsets, and its height is the previous object's new height plus a random step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Position_by_level : MonoBehaviour
{


    public GameObject[] obj;
    public Text txt;
    int tt;
    public Vector2 X;
    public Vector2 Y;
    public Vector2 Z;
    public bool ready;
    IEnumerator Start()
    {
        Random.InitState(GameManager.me.inlevel);
        float last_y = 0;
        foreach (GameObject o in obj)
        {
            Vector3 res = o.transform.position;
            res.x += Random.Range(X.x, X.y);
            // Heights chain. With steps drawn from Y, for example 2 and then 3, the first object
            // ends at y = 2 and the second at y = 5, whatever their starting heights.
            res.y = last_y + Random.Range(Y.x, Y.y);
            res.z += Random.Range(Z.x, Z.y);
            last_y = res.y;
            o.transform.position = res;
        }
        yield return new WaitForSeconds(1);
    }
    public void ok()
    {
    }
    void Update()
    {

    }
}
