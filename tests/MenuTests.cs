/*
 * Tests the menu-side pieces: the splash sequence, the scene-change button, the looping pour and
 * turn animations, the bloom threshold loop and a type-check extension. Each test builds its
 * objects, steps simulated time with Engine.Frame and Engine.Run, then checks transforms, audio
 * sources or the active scene at moments chosen just before or just after a tween or delay is due
 * to end.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void SplashAnimatesAndRemovesEachSoundSourceTwoSecondsAfterItsSound()
    {
        SplashScreenManager splash = Program.BuildSplash(1, 2);
        // One 1/60 s frame is stepped so the splash's start-up work has run before its clip is
        // read.
        Engine.Frame(1f / 60);
        Assert.Same(splash.soundsEffects[1], splash.GetComponent<AudioSource>().clip);
        // Four seconds is past the intro tweens, so the checks below compare end values.
        Engine.Run(4f);
        Assert.Equal(-1.55f, splash.girlParent.transform.localPosition.x, 3);
        Assert.All(splash.nameLetters, letter => Assert.Equal((0f, 1f), (letter.transform.localPosition.y, letter.transform.localScale.y)));
        Transform clouds = splash.girlParent.transform.Find("ThinkingClouds");
        // The first three cloud children are expected at full width, to three decimals.
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(1, clouds.GetChild(i).localScale.x, 3));
        Transform things = clouds.Find("C (3)");
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal((1f, 360f), (things.GetChild(i).localScale.x, things.GetChild(i).localEulerAngles.z)));
        // The girl's sound went at 2 s; the things sounded at 1.6, 2.1 and 2.6 s.
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
        // Worked from the comment above with the two-second rule: the 1.6 s and 2.0 s sources go
        // at 3.6 s and 4.0 s, which leaves the 2.1 s and 2.6 s ones, due to go at 4.1 s and 4.6 s.
        Assert.Equal(2, sources.Length);
        // The survivors' clips must sit at indices 2 to 5 of soundsEffects, so the splash's own
        // clip at index 1 is no longer held by any source.
        Assert.All(sources, source => Assert.InRange(System.Array.IndexOf(splash.soundsEffects, source.clip), 2, 5));
        // Captured now to show the loading dots and the figures keep moving after the intro has
        // settled.
        float dot = splash.loadingDots[0].transform.localScale.x, alien = splash.khalaiMaklooq[0].transform.localPosition.y;
        // This reaches 4.9 s, past the last removal at 4.6 s.
        Engine.Run(0.9f);
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
        Assert.NotEqual(dot, splash.loadingDots[0].transform.localScale.x);
        Assert.NotEqual(alien, splash.khalaiMaklooq[0].transform.localPosition.y);
        Assert.InRange(splash.khalaiMaklooq[0].transform.localPosition.y, 1f, 1.2f);
    }

    [Theory]
    [InlineData(NextSceneLoad.SceneType.ByName, "SMScene2", 0, "SMScene2")]
    [InlineData(NextSceneLoad.SceneType.ByName, "", 0, "4")]
    [InlineData(NextSceneLoad.SceneType.BySceneNumber, "", 7, "7")]
    [InlineData(NextSceneLoad.SceneType.nextScene, "", 0, "5")]
    public void SceneButtonPlaysTheClickThenLoadsItsSceneASecondLater(NextSceneLoad.SceneType type, string sceneName, int number, string loaded)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(4);
        Engine.Frame(1f / 60);
        Sounds("ClickBtn");
        NextSceneLoad button = Add<NextSceneLoad>("PlayBtn");
        button.myScene = type;
        button.mySceneName = sceneName;
        button.SceneNumber = number;
        button.NextScene();
        Assert.Equal("ClickBtn", Sfx);
        // At 0.95 s the old scene is still active and at 1.05 s the new one is, so the load lands
        // within that window.
        Engine.Run(0.95f);
        Assert.Equal("4", ActiveScene);
        Engine.Run(0.1f);
        Assert.Equal(loaded, ActiveScene);
    }

    [Fact]
    public void MenuAnimationsPourAndTurnInTheirLoops()
    {
        // Powder and hand start at x 3, y 0, which is where the loop must bring them back.
        GameObject powder = Make("Powder"), hand = Make("Hand"), wheel = Make("Wheel");
        powder.transform.localPosition = hand.transform.localPosition = new Vector3(3, 0);
        Activity1 activity1 = powder.AddComponent<Activity1>();
        activity1.PowderPosition = new Vector2(0, 2);
        activity1.PowderParticle = Make("PowderParticle", typeof(ParticleSystem));
        activity1.PowderBowlLayer = Make("PowderBowlLayer");
        Activity2 activity2 = hand.AddComponent<Activity2>();
        activity2.Hand = hand;
        activity2.HandPosition = new Vector2(-1, 2);
        activity2.CreamParticle = Make("CreamParticle", typeof(ParticleSystem));
        activity2.CreamBowlLayer = Make("CreamBowlLayer");
        activity1.Powder = powder;
        wheel.AddComponent<RotateInCircle>();

        Engine.Frame(1f / 60);
        Engine.Run(1f);
        Assert.Equal((0f, 2f, 45f), (powder.transform.localPosition.x, powder.transform.localPosition.y, powder.transform.localEulerAngles.z));
        Assert.Equal((-1f, 2f, -15f), (hand.transform.localPosition.x, hand.transform.localPosition.y, hand.transform.localEulerAngles.z));
        // RotateInCircle is expected to turn 50 degrees a second through both stepped frames: 50 ×
        // (1 + 1/60) ≈ 50.833.
        Assert.Equal(50f + 50f / 60, wheel.transform.localEulerAngles.z, 3);
        Engine.Frame(1f / 60);
        // The particles start one frame after each holder reaches its pour pose.
        Assert.True(activity1.PowderParticle.GetComponent<ParticleSystem>().isPlaying && activity2.CreamParticle.GetComponent<ParticleSystem>().isPlaying);
        Engine.Run(1.5f);
        Assert.Equal((1f, 1f), (activity1.PowderBowlLayer.transform.localScale.x, activity2.CreamBowlLayer.transform.localScale.x));
        Engine.Run(1.5f);
        // By about 4 s both holders are back at x 3, level, while the bowl layers have yet to
        // shrink.
        Assert.Equal((3f, 0f, 0f), (powder.transform.localPosition.x, powder.transform.localPosition.y, powder.transform.localEulerAngles.z));
        Assert.Equal((3f, 0f, 0f), (hand.transform.localPosition.x, hand.transform.localPosition.y, hand.transform.localEulerAngles.z));
        Engine.Run(1f);
        Assert.Equal((0f, 0f), (activity1.PowderBowlLayer.transform.localScale.x, activity2.CreamBowlLayer.transform.localScale.x));
        Engine.Run(2f);
        // At about 7 s the loop has started again and the powder is back in its pour pose.
        Assert.Equal((0f, 2f, 45f), (powder.transform.localPosition.x, powder.transform.localPosition.y, powder.transform.localEulerAngles.z));
    }

    [Fact]
    public void BloomThresholdSweepsWhileBloomIsOnAndHoldsWhileOff()
    {
        GameObject camera = Make("BloomCamera", typeof(Bloom), typeof(ValueLoops));
        Bloom bloom = camera.GetComponent<Bloom>();
        // Samples the threshold once per 60 Hz frame for one second.
        float[] thresholds = Enumerable.Range(0, 60).Select(_ => { Engine.Frame(1f / 60); return bloom.bloomThreshold; }).ToArray();
        Assert.InRange(thresholds.Max(), 0.7f, 0.73f);
        Assert.InRange(thresholds.Min(), 0.37f, 0.4f);
        // Every frame moves the value by 0.02, so a leg across the 0.4 to 0.7 range takes about 15
        // frames and the 60 samples cover about two full sweeps.
        Assert.All(thresholds.Zip(thresholds.Skip(1)), pair => Assert.Equal(0.02f, System.Math.Abs(pair.First - pair.Second), 4));
        // Disabling the Bloom component is expected to freeze the threshold as well.
        bloom.enabled = false;
        float held = bloom.bloomThreshold;
        Engine.Run(0.5f);
        Assert.Equal(held, bloom.bloomThreshold);
    }

    [Fact]
    public void IsSameOrSubclassOfAcceptsTheTypeAndItsBasesOnly()
    {
        Camera camera = Make("Lens", typeof(Camera)).GetComponent<Camera>();
        // Camera derives from Behaviour but not from Collider, so only the first two checks pass.
        Assert.True(camera.IsSameOrSubclassOf<Camera>());
        Assert.True(camera.IsSameOrSubclassOf<Behaviour>());
        Assert.False(camera.IsSameOrSubclassOf<Collider>());
    }
}
