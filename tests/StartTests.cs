/*
 * Runs the splash scene built by Program.BuildSplash(1, 2) and checks which build index it loads,
 * depending on whether ad consent was recorded.
 */
using Xunit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartTests : SceneTest
{
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void SplashLoadsTheConsentSceneOrTheMainMenuAfterItsTimeline(bool consentRecorded, int loaded)
    {
        Program.BuildSplash(1, 2);
        if (consentRecorded)
        {
            Advertisements.Instance.SetUserConsent(true);
        }
        // The splash is still on scene 0 after five seconds, and the next scene is loaded within
        // 0.2 seconds more.
        Engine.Run(5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.2f);
        Assert.Equal(loaded, SceneManager.GetActiveScene().buildIndex);
        // The splash's Girl object no longer exists once the next scene is loaded.
        Assert.Null(GameObject.Find("Girl"));
    }
}
