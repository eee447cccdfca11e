// Stand-in for the Unity engine: the player loop on a simulated clock, coroutines, Time and Input.
// Engine, Input.SetKey/SetMouse/SetTouches, Resources.Add and SceneManager.AddBuildScenes are the
// host's side: the example and the tests call them to do what the Unity player and its scenes do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        static GameObject mouseTarget;

        // One frame: Start, mouse events, Update and the tweens, coroutines, Destroy, a scene load.
        public static void Frame(float dt)
        {
            frame++;
            time += dt;
            deltaTime = dt;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                behaviour.started = true;
                behaviour.Message("Start", null);
            }
            MouseEvents();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
            {
                behaviour.Message("Update", null);
            }
            DG.Tweening.Core.TweenManager.Update();
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.IsDestroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && frame >= routine.wakeFrame && time >= routine.wakeTime - 1e-6)
                {
                    routine.Step();
                }
            }
            foreach (Object obj in destroyQueue.ToList())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        // Runs frames of 1/60 s for that many seconds of the clock.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame(1f / 60);
            }
        }

        // Empties the scene, the clock, PlayerPrefs, tweens, input, Resources and the build scenes.
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToList())
            {
                DestroyNow(obj);
            }
            routines.Clear();
            destroyQueue.Clear();
            time = deltaTime = frame = 0;
            mouseTarget = null;
            DG.Tweening.Core.TweenManager.tweens.Clear();
            PlayerPrefs.values.Clear();
            Resources.assets.Clear();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                Detach(gameObject);
            }
        }

        // Takes the object and its children out of the scene (destroyed, or made an asset).
        internal static void Detach(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                child.gameObject.destroyed = gameObject.destroyed;
                Detach(child.gameObject);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Routine started = new Routine { owner = owner, routine = routine, method = method };
            routines.Add(started);
            started.Step();
        }

        // Mouse down over a collider sends OnMouseDown to its behaviours, enabled or not, as Unity
        // does; OnMouseDrag while held, OnMouseUp to the same object on release.
        static void MouseEvents()
        {
            string message = Input.GetMouseButtonDown(0) ? "OnMouseDown" : Input.pressed ? "OnMouseDrag" : Input.wasPressed ? "OnMouseUp" : null;
            if (message == "OnMouseDown")
            {
                mouseTarget = Physics.Hit(Input.mousePosition)?.gameObject;
            }
            GameObject target = mouseTarget;
            if (message == "OnMouseUp")
            {
                mouseTarget = null;
            }
            if (message != null && target != null && target.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Message(message, null);
                }
            }
        }

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal string method;
            internal int wakeFrame;
            internal double wakeTime;

            internal void Step()
            {
                if (!routine.MoveNext())
                {
                    routines.Remove(this);
                    return;
                }
                wakeFrame = frame + 1;
                // In this stub, a yield of anything other than WaitForSeconds only waits one
                // frame, and a yielded IEnumerator is never run, unlike Unity, which waits for a
                // nested coroutine to finish.
                wakeTime = time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;

        public static float time => (float)Engine.time;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool pressed, wasPressed;

        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// The button argument is ignored here, so every button reports the single simulated
        /// button, unlike Unity, which tracks each button on its own.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => pressed && !wasPressed;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouse(Vector3 screenPoint, bool down)
        {
            mousePosition = screenPoint;
            pressed = down;
        }

        // The touches last one frame; the first one also moves mousePosition.
        public static void SetTouches(params Touch[] newTouches)
        {
            touches = newTouches;
            if (newTouches.Length > 0)
            {
                mousePosition = newTouches[0].position;
            }
        }

        internal static void EndFrame()
        {
            wasPressed = pressed;
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            keys.Clear();
            pressed = wasPressed = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Ended }

    public enum KeyCode { Escape }
}
