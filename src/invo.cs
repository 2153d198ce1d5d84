/*
 * Holds a list of food objects, reached through invo.me, set by the latest Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class invo : MonoBehaviour
{
    public static invo me;
    public List<GameObject> all_food;
    void Awake()
    {
        me = this;
    }
}
