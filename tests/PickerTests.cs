using System.Linq;
using UnityEngine;
using Xunit;

public class PickerTests : SceneTest
{
    static SMScene4 Picker()
    {
        SMScene4 picker = Add<SMScene4>("Scene4");
        // Each item button sends its number 1 to 7 as the value of GameTypeSelection, so Item4
        // selects activity 4.
        picker.Items = Enumerable.Range(1, 7).Select(n => Button("Item" + n, picker.gameObject, "GameTypeSelection", n)).ToArray();
        picker.selectionSound = Enumerable.Range(1, 7).Select(n => Clip("Slime" + n)).ToArray();
        // Range(3, 3) yields 3, 4 and 5, so AdsIcon[0] to AdsIcon[2] belong to items 3 to 5, and
        // AdsIcon[2] is Item5's icon.
        picker.AdsIcon = Enumerable.Range(3, 3).Select(n => Make("AdIcon" + n)).ToArray();
        Make("Sfx", typeof(AudioSource));
        Make("StarParticle", typeof(ParticleSystem));
        Make("HeartBlastParticle", typeof(ParticleSystem));
        Button("NextBtn", picker.gameObject, "NextClick");
        Sounds("wow", "SlimePunch");
        return picker;
    }

    [Fact]
    public void LockedActivityAsksForAVideoAndAnUnlockedOneIsPickedAndSentOn()
    {
        // Set before the picker is built, so the scene finds stage 4 already unlocked when it
        // starts.
        PlayerPrefs.SetInt("SlimeStage4", 1);
        SMScene4 picker = Picker();
        // One frame lets the scene's start-up code run before anything is read.
        Engine.Frame(1f / 60);
        // Only stage 4 is unlocked, so AdIcon4 is hidden while the icons for stages 3 and 5 stay
        // shown.
        Assert.Equal(new[] { true, false, true }, picker.AdsIcon.Select(icon => icon.activeSelf));
        Assert.Contains("AdsHandler.RemoveBanner", Log);
        Tap("Item3");
        Assert.Contains("AdsHandler.PlayUnityVideoAd", Log);
        // The constructor left VideoWatchedToEnd false, so the video grants nothing: stage 3 stays
        // locked and nothing is selected.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("SlimeStage3"), GameManager.Instance.ItemTypeSelection));
        Assert.All(picker.Items, item => Assert.True(item.activeSelf && item.GetComponent<cs2dButton>().enabled));
        Tap("Item4");
        Assert.Equal(4, GameManager.Instance.ItemTypeSelection);
        Assert.Equal(("Slime4", true, "wow"), (Get<AudioSource>("Sfx").clip.name, Get<AudioSource>("Sfx").isPlaying, Sfx));
        Assert.Equal(new[] { false, false, false, true, false, false, false }, picker.Items.Select(item => item.activeSelf));
        Assert.All(picker.Items, item => Assert.False(item.GetComponent<cs2dButton>().enabled));
        Assert.True(Get<ParticleSystem>("StarParticle").isPlaying && Get<ParticleSystem>("HeartBlastParticle").isPlaying);
        Engine.Run(2f);
        // After two seconds the picked item has moved to the origin at double scale, and the Next
        // button has moved to (-2, -2).
        Assert.Equal((0f, 0f, 2f), (At("Item4").x, At("Item4").y, picker.Items[3].transform.localScale.x));
        Assert.Equal((-2f, -2f), (At("NextBtn").x, At("NextBtn").y));
        Tap("NextBtn");
        Assert.Equal("SMScene8Squishing", ActiveScene);
    }

    [Fact]
    public void VideoWatchedToTheEndUnlocksTheActivityForTheNextPick()
    {
        SMScene4 picker = Picker();
        Engine.Frame(1f / 60);
        // Set after the first frame and before the tap, so the video that the tap asks for counts
        // as watched.
        AdsHandler.VideoWatchedToEnd = true;
        Tap("Item5");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("SlimeStage5"), GameManager.Instance.ItemTypeSelection));
        Assert.False(picker.AdsIcon[2].activeSelf);
        Tap("Item5");
        Assert.Equal(5, GameManager.Instance.ItemTypeSelection);
        // Escape held for one frame leaves the picker for SMScene2.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(1f / 60);
        Assert.Equal("SMScene2", ActiveScene);
    }

    [Theory]
    [InlineData(1, "SMScene5Poking")]
    [InlineData(2, "SMScene6Jeggling")]
    [InlineData(3, "SMScene7Racket")]
    [InlineData(5, "SMScene9pressing")]
    [InlineData(6, "SMScene10Stratch")]
    [InlineData(7, "SMScene11stick")]
    public void NextLoadsTheSceneOfThePickedActivity(int activity, string scene)
    {
        Picker();
        // The selection is set directly instead of by tapping an item; activity 4 is covered by
        // the first test.
        GameManager.Instance.ItemTypeSelection = activity;
        Tap("NextBtn");
        Assert.Equal(scene, ActiveScene);
    }
}
