/*
 * Swaps animation clips on an Animator at runtime, using a list of name-to-clip pairs set in the
 * Inspector. A caller must run Init with the Animator. Init wraps the Animator's current
 * controller in an override controller, replaces each named clip and then installs the wrapper.
 */
using UnityEngine;

public class AnimationClipOverrides : MonoBehaviour
{
    [SerializeField]
    private AnimationClipOverride[] clipOverrides;
    public void Init(Animator animator)
    {
        Debug.Log("Init");
        var overrideController = new AnimatorOverrideController();
        // The wrapper starts from the current controller. Clips that are not listed keep playing
        // as before.
        overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
        foreach (var over in clipOverrides)
        {
            overrideController[over.clipNamed] = over.overrideWith;
        }
        // Assigning the wrapper only at the end means the Animator switches once, with every
        // override already applied.
        animator.runtimeAnimatorController = overrideController;
    }
    [System.Serializable]
	private class AnimationClipOverride
	{
        public string clipNamed = string.Empty;
		public AnimationClip overrideWith = new AnimationClip();
	}
}
