// Stand-in for the Unity engine: the built-in components and assets that the game's scripts
// read and set. They hold state only: nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
    }

    public class SpriteMask : Behaviour
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub takes the first enabled camera, with no tag check, unlike Unity, which returns
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        // The stand-in's screen and world units are one.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;

        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        double playAt;

        public bool isPlaying => playing && Engine.time >= playAt;

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            playing = true;
            playAt = Engine.time + delay;
        }

        /// <summary>
        /// This stub's PlayOneShot ignores the clip and plays nothing, unlike Unity, which plays
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1, 1, 1, 1);
        float duration = 5;

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule { system = this };

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            internal ParticleSystem system;

            public float duration { get => system.duration; set => system.duration = value; }
        }
    }

    // No clips: an animation event is the host's SendMessage. A trigger is kept as a set bool.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => parameters[name] = true;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(call => call());
    }
}
