// The start: does Unity's part for the game's first scene. It builds the splash scene as the
// scene file would load it, runs frames until SplashScreenManager loads the next scene, and
// prints which scene that is.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        BuildSplash(1, 2);
        while (SceneManager.GetActiveScene().buildIndex == 0 && Time.time < 30)
        {
            Engine.Frame(1f / 60);
        }
        Console.WriteLine($"After {Time.time:F1} s the splash loaded the scene of build index {SceneManager.GetActiveScene().buildIndex}.");
    }

    // The splash scene, build index 0: the letters above the screen, the girl off to the right with
    // her thinking clouds, the dots and the aliens, and the six sound clips.
    public static SplashScreenManager BuildSplash(int callScene, int mainMenuNumber)
    {
        Engine.Reset();
        SplashScreenManager splash = new GameObject("SplashScreenManager").AddComponent<SplashScreenManager>();
        splash.girlParent = Make("Girl", null, new Vector3(8, -1), 1);
        GameObject clouds = Make("ThinkingClouds", splash.girlParent, Vector3.zero, 1);
        Transform things = Enumerable.Range(1, 3).Select(i => Make("C (" + i + ")", clouds, new Vector3(i, 2), 0)).ToArray()[2].transform;
        for (int i = 1; i <= 3; i++)
        {
            Make("Thing" + i, things.gameObject, new Vector3(i - 2, 0), 0);
        }
        splash.nameLetters = Enumerable.Range(0, 5).Select(i => Make("Letter" + i, null, new Vector3(i - 2, 6), 1)).ToArray();
        splash.loadingDots = Enumerable.Range(0, 3).Select(i => Make("Dot" + i, null, new Vector3(i, -4), 0)).ToArray();
        splash.khalaiMaklooq = Enumerable.Range(0, 2).Select(i => Make("Alien" + i, null, new Vector3(4 * i - 2, 1), 1)).ToArray();
        splash.soundsEffects = Enumerable.Range(0, 6).Select(i => new AudioClip { name = "Splash" + i }).ToArray();
        typeof(SplashScreenManager).GetField("CallScene", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(splash, callScene);
        typeof(SplashScreenManager).GetField("MainMenuNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(splash, mainMenuNumber);
        return splash;
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, float scale)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        obj.transform.localPosition = position;
        obj.transform.localScale = new Vector3(scale, scale, scale);
        return obj;
    }
}
