/*
 * Snaps the object onto the surface below it. It raycasts down on the chosen layers, tilts the
 * object so its up axis matches the surface normal, then lowers it. ExecuteInEditMode makes this
 * run whenever the component is enabled, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MagicFix : MonoBehaviour
{
    public LayerMask canBuildLayers;
    public float off = 1.5f;

    public void OnEnable()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity, canBuildLayers.value))
        {
            transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            // The object moves along its new tilted up axis, so on a slope it sinks into the
            // surface rather than straight down.
            transform.position -= transform.up*off;
        }
    }
    // Use this for initialization
    void Start()
    {

    }
}
