// Stand-in for Unity's camera, renderer, sprites, materials, animator, particle systems and audio
// source: no drawing, only the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects(true))
                    if (g.CompareTag("MainCamera") && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        /// <summary>Screen pixels to world units, for an orthographic camera looking along z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Clips by state name over another controller.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public AnimationClip this[string name]
        {
            get => _clips.TryGetValue(name, out AnimationClip clip) ? clip : null;
            set => _clips[name] = value;
        }
    }

    /// <summary>Keeps the state and the bools it was last told.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public string State { get; private set; } = "";

        public void Play(string stateName) => State = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => State = stateName;
        public void CrossFade(string stateName, float transitionDuration) => State = stateName;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>Plays for its duration, then stops and sends OnParticleSystemStopped to its object.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 0.5f;
        private float _playedFor = -1;

        public void Play() => _playedFor = 0;

        private void Update()
        {
            if (_playedFor < 0) return;
            _playedFor += Time.deltaTime;
            if (_playedFor < duration) return;
            _playedFor = -1;
            Engine.SendToObject(gameObject, "OnParticleSystemStopped");
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }
}

namespace UnityEngine.Animations
{
    public enum Axis { None }
}
