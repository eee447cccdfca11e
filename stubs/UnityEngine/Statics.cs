// Stand-in for the Unity engine: its static services (Debug, PlayerPrefs, Random, Physics,
// Resources, SceneManager...) and the script attributes, with the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Both ends inclusive.
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        // The upper end is exclusive.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Application
    {
        public static string identifier => "com.example.slimegame";

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        // Host side: registers what the Resources folder holds. A GameObject leaves the scene and
        // becomes an asset, as a prefab is.
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject gameObject)
            {
                Engine.Detach(gameObject);
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // Hits the enabled BoxCollider of an active object whose x-y rectangle holds the ray's x
        // and y; the nearest in z wins.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { collider = Hit(ray.origin) };
            return hit.collider != null;
        }

        internal static BoxCollider Hit(Vector3 point) => Object.FindObjectsOfType<BoxCollider>()
            .Where(c => c.enabled && Inside(c, point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

        static bool Inside(BoxCollider box, Vector3 point)
        {
            Vector3 scale = box.transform.lossyScale, position = box.transform.position;
            return Math.Abs(point.x - position.x - box.center.x * scale.x) <= Math.Abs(box.size.x * scale.x) / 2
                && Math.Abs(point.y - position.y - box.center.y * scale.y) <= Math.Abs(box.size.y * scale.y) / 2;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public enum Space { Self }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    // A load happens at the end of the frame: every object not kept by DontDestroyOnLoad goes.
    public static class SceneManager
    {
        static readonly List<string> buildScenes = new List<string>();
        static Scene active, pending;
        static bool loading;

        public static Scene GetActiveScene() => active;

        // Host side: the build settings' scenes in order, which give a scene its build index and name.
        public static void AddBuildScenes(params string[] sceneNames) => buildScenes.AddRange(sceneNames);

        public static void LoadScene(string sceneName) => Request(new Scene { name = sceneName, buildIndex = buildScenes.IndexOf(sceneName) });

        public static void LoadScene(int sceneBuildIndex) => Request(new Scene { name = sceneBuildIndex < buildScenes.Count ? buildScenes[sceneBuildIndex] : "", buildIndex = sceneBuildIndex });

        static void Request(Scene scene)
        {
            pending = scene;
            loading = true;
        }

        internal static void LoadPending()
        {
            if (!loading)
            {
                return;
            }
            loading = false;
            active = pending;
            foreach (GameObject obj in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList())
            {
                Engine.DestroyNow(obj);
            }
            Debug.Log("Loaded scene " + (active.name != "" ? active.name : "of build index " + active.buildIndex));
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            loading = false;
            buildScenes.Clear();
        }
    }
}
