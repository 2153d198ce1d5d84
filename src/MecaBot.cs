/*
 * An empty component; only its presence on a GameObject can matter.
 */
using UnityEngine;

public class MecaBot : MonoBehaviour
{
}
