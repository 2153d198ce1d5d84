/*
 * Holds the level's shared state, reached through easy.me: player, car, iam for the controlled
 * one, the all_info list each info joins in Start, score and the finish flag. finish keeps score
 * as the level's best in GameManager.me.lvl[inlevel] only when it beats the stored one, so inlevel
 * must index lvl.
 */
using UnityEngine;
using System.Collections.Generic;

public class easy : MonoBehaviour
{
    public static easy me;
    public GameObject player;
    public GameObject car;
    public GameObject iam;
    public info scriptplayer;
    public List<info> all_info = new List<info>();
    public bool isfinish;
    public int score;
    public Inpot[] inpot;

    [System.Serializable]
    public class Inpot
    {
        public float h;
        public float v;
    }
    void Awake()
    {
        me = this;
    }
    public GameObject proche(List<GameObject> list, Vector3 pos)
    {
        GameObject res = null;
        float best = Mathf.Infinity;
        foreach (GameObject g in list)
        {
            float d = Vector3.Distance(g.transform.position, pos);
            // A strict < means a tie keeps the earlier object; an empty list returns null.
            if (d < best)
            {
                best = d;
                res = g;
            }
        }
        return res;
    }
    public void finish(string why)
    {
        Debug.Log("Finish " + why);
        isfinish = true;
        if (score > GameManager.me.lvl[GameManager.me.inlevel])
        {
            GameManager.me.lvl[GameManager.me.inlevel] = score;
        }
    }
}
