// Stand-in for Unity's animation, rendering, particle and audio components. There is no renderer or
// sound card here: these keep the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public AnimationClip this[string name]
        {
            get => clips.TryGetValue(name, out AnimationClip clip) ? clip : null;
            set => clips[name] = value;
        }
    }
    public enum HumanBodyBones { LeftHand, RightHand }
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        /// <summary>
        /// This only records the state name; unlike Unity, no animation plays and no transform
        /// moves.
        /// </summary>
        public void Play(string stateName) => state = stateName;
        // The bone is the descendant named after it.
        public Transform GetBoneTransform(HumanBodyBones bone) =>
            gameObject.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == bone.ToString());
    }

    public class SkinnedMeshRenderer : Component
    {
        public Transform[] bones;
    }
    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection, velocity;
        internal GameObject other;
    }
    public class ParticleSystem : Component
    {
        internal LayerMask collidesWith = -1;
        internal List<ParticleCollisionEvent> hits = new List<ParticleCollisionEvent>();
        public int particleCount { get; private set; }
        public CollisionModule collision => new CollisionModule { system = this };
        public struct CollisionModule
        {
            internal ParticleSystem system;
            public LayerMask collidesWith { get => system.collidesWith; set => system.collidesWith = value; }
        }
        /// <summary>
        /// The count only grows here; in Unity emitted particles die and particleCount drops.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }
    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(ps.hits.Where(h => h.other == go));
            return collisionEvents.Count;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        internal byte[] data;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts 1 s unless set here, whereas Unity takes length from the audio data and
        /// gives it no setter.
        /// </summary>
        public float length { get; set; } = 1;
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float until;
        public bool isPlaying => clip != null && Time.time < until;
        public void Play() => until = Time.time + (clip == null ? 0 : clip.length);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
