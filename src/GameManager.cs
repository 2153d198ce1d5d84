/*
 * Keeps one GameManager across scene loads: the first to wake becomes GameManager.me and persists,
 * and any later copy destroys itself at once. Other scripts read progress from it, such as inlevel
 * and the per-level best scores in lvl.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager me;
    public int inlevel;
    public int incar;
    public int inweapon;
    public int inperso;
    public int money;
    public int wood;
    public int[] lvl;
    public int[] lvl_star;
    public Car[] car;

    [System.Serializable]
    public class Car
    {
        public GameObject iam;
    }
    void Awake()
    {
        if (me)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            me = this;
        }
    }
}
