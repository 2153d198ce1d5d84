/*
 * Each frame after animation, pins the right-hand bone to hand_droite's position and rotation. If
 * hand is unset, Start takes the RightHand bone from the first Animator on this object or its
 * children.
 */
using UnityEngine;

public class Myik : MonoBehaviour
{
    public Transform hand_droite;
    public Transform hand;
    void Start()
    {
        if (hand == null && GetComponentInChildren<Animator>() != null)
        {
            hand = GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.RightHand);
        }
    }
    // The right hand follows hand_droite; without one the animation keeps it.
    void LateUpdate()
    {
        if (hand_droite != null && hand != null)
        {
            hand.position = hand_droite.position;
            hand.rotation = hand_droite.rotation;
        }
    }
}
