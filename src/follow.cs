/*
 * An empty component; only its presence on an object can matter.
 */
using UnityEngine;

public class follow : MonoBehaviour
{
}
