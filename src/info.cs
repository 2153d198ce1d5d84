/*
 * Holds per-character state and adds itself to easy.me.all_info in Start, so the level's easy must
 * already be awake. takethis subtracts damage: from 10 life, a hit of 10 leaves 0 and marks the
 * character dead.
 */
using UnityEngine;

public class info : MonoBehaviour
{
    public int iam;
    public int team;
    public bool bot;
    public bool dead;
    public bool canmove = true;
    public float life = 10;
    void Start()
    {
        easy.me.all_info.Add(this);
    }
    public void takethis(float dmg)
    {
        life -= dmg;
        if (life <= 0)
        {
            dead = true;
        }
    }
}
