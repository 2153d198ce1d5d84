/*
 * Holds only a sprite, icon, for other scripts to read.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
    public Sprite icon;
}
