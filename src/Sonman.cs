/*
 * Plays a one-shot clip at a point, picking clips by the Sonnore value as an index, so clips needs
 * one entry per value: buy at 0, boost at 1.
 */
using UnityEngine;

public enum Sonnore
{
    buy,
    boost
}

public class Sonman : MonoBehaviour
{
    public static Sonman me;
    public AudioClip[] clips;
    public AudioSource boost;
    void Awake()
    {
        me = this;
    }
    public void play_sound(Sonnore s, Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(clips[(int)s], pos);
    }
}
