/*
 * Each test gets a fresh scene from the constructor, builds the objects it needs with these
 * helpers, then drives input through Engine frames. Make, Button, Prefab and Sounds create named
 * objects that scripts find by name or type. Press, Release and Tap set the mouse and advance one
 * frame each. The static button counter and the redirected console are set up here and restored in
 * Dispose. The assembly attribute runs tests one at a time because this state and the static
 * Engine and Input are shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Does Unity's part for one scene: a fresh engine with a camera, the objects that the scene's
// scripts look up, the Inspector's settings and the input. Console output is kept in Log.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Counts the buttons made in the current test so each one gets its own spot; it is reset for
    /// every test.
    /// </summary>
    static int buttons;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        // The engine is reset before any object is made, so nothing from a previous test survives.
        Engine.Reset();
        buttons = 0;
        AdsHandler.VideoWatchedToEnd = false;
        // Console output goes to log until Dispose puts the original writer back.
        Console.SetOut(log);
        Make("Main Camera", typeof(Camera));
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    /// <summary>
    /// Falls back to the build index as text when the active scene has an empty name.
    /// </summary>
    protected static string ActiveScene => SceneManager.GetActiveScene().name != "" ? SceneManager.GetActiveScene().name : SceneManager.GetActiveScene().buildIndex.ToString();

    // A named object with the components that the scene's scripts fetch from it.
    protected static GameObject Make(string name, params Type[] components) => Make(name, null, components);

    protected static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        foreach (Type type in components)
        {
            // AddComponent is called through reflection because the component types are only known
            // at run time.
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(obj, null);
        }
        return obj;
    }

    /// <summary>
    /// Creates plain objects that carry nothing but a name.
    /// </summary>
    protected static void Names(params string[] names) => Array.ForEach(names, name => Make(name));

    protected static T Add<T>(string name, params Type[] components) where T : Component => Make(name, components).AddComponent<T>();

    // A cs2dButton set up as in the Inspector, standing apart from the other colliders.
    protected static GameObject Button(string name, GameObject target, string actionUp, int value = 0, string actionDown = null, params Type[] components)
    {
        GameObject obj = Make(name, components);
        // Buttons sit 3 units apart on a row starting at (20, 20): the first at (20, 20), the
        // second at (23, 20), the third at (26, 20).
        obj.transform.localPosition = new Vector3(20 + 3 * buttons++, 20);
        cs2dButton button = obj.AddComponent<cs2dButton>();
        button.targetObject = target;
        button.ActionUp = actionUp;
        button.ActionDown = actionDown;
        button.value = value;
        return obj;
    }

    // The prefab an Inspector field or the Resources folder holds.
    protected static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Make(name, components);
        // The prefab is registered under its name so a Resources lookup by that name finds it.
        Resources.Add(name, prefab);
        return prefab;
    }

    protected static SoundManager Sounds(params string[] clips)
    {
        SoundManager sounds = Add<SoundManager>("SoundManager");
        sounds.soundEffects = clips.Select(Clip).ToArray();
        return sounds;
    }

    // The clip SoundManager plays now, or null.
    protected static string Sfx
    {
        get
        {
            AudioSource source = UnityEngine.Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>();
            // Gives null while nothing plays, so a finished clip no longer counts.
            return source.isPlaying ? source.clip.name : null;
        }
    }

    protected static AudioClip Clip(string name) => new AudioClip { name = name };

    protected static Sprite[] Sprites(string name, int count = 12) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>
    /// Looks up public and non-public instance fields, so private Inspector fields can be set too.
    /// </summary>
    protected static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Vector3 At(string name) => GameObject.Find(name).transform.localPosition;

    protected static void Press(GameObject target) => Press(target.transform.position);

    protected static void Press(Vector3 point)
    {
        // The mouse goes down at the point and one frame runs, so scripts see the press in that
        // frame.
        Input.SetMouse(point, true);
        Engine.Frame(1f / 60);
    }

    protected static void Release()
    {
        // The mouse is released where it last was, so the release lands on the pressed object.
        Input.SetMouse(Input.mousePosition, false);
        Engine.Frame(1f / 60);
    }

    /// <summary>
    /// A tap takes two frames, one for the press and one for the release.
    /// </summary>
    protected static void Tap(GameObject target)
    {
        Press(target);
        Release();
    }

    protected static void Tap(string name) => Tap(GameObject.Find(name));
}
