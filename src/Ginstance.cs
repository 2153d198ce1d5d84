/*
 * Spawns random prefabs at "Respawn"-tagged points near the player, and repeats this every 20
 * seconds after a first pass at 3 seconds. Seeding the random generator with the current level
 * makes the sequence of prefab choices repeat for the same level. Each pass finds the spawn
 * points, then runs a coroutine that fills the empty nearby ones, one per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ginstance : MonoBehaviour
{
    public GameObject[] glist;
    public GameObject[] pos;
    private List<GameObject> create = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        Random.InitState(GameManager.me.inlevel);
        Invoke("Refresh", 3);

    }
    public void Refresh()
    {
        // Points filled by an earlier pass are retagged "Box", so they drop out of this search.
        pos = GameObject.FindGameObjectsWithTag("Respawn");
        StartCoroutine("route");
    }
    public IEnumerator route()
    {
        Vector3 player_position = easy.me.iam.transform.position;
        // The loop needs an empty point within 600 units of the player. A point 700 units away, or
        // one that already has a child, is skipped and stays tagged "Respawn" for later passes.
        for (int i = pos.Length - 1; i >= 0; i--)
        {
            if (pos[i].transform.childCount == 0 && Vector3.Distance(pos[i].transform.position, player_position) < 600)
            {
                create.Add(Instantiate(glist[Random.Range(0, glist.Length)], pos[i].transform));
                pos[i].tag = "Box";
                // Spreads the spawns over frames, one instantiation per frame.
                yield return new WaitForEndOfFrame();
            }
        }
        Invoke("Refresh", 20);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
