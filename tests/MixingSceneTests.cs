/*
 * Drives the slime mixing scene, as SMScene3 or SMScene3Mixing, from the items arriving through
 * glue, wash, cream, colour choice and mixing to the next scene. MixingScene builds one fixture
 * for both tests: fields are filled by name through Set, buttons are wired to the scene's method
 * names, and the named objects the scene looks up are created beside it. The tests then send the
 * messages the scene's own animations would send, tap or hold buttons, and step time to the
 * moments each step should have finished.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MixingSceneTests : SceneTest
{
    // SMScene3 or SMScene3Mixing with its scene, opened by name from the build settings' list.
    static MonoBehaviour MixingScene(Type type, int shape)
    {
        // Registering the five scenes in this order lets the scene's loads by name or by index
        // resolve to the names the asserts compare.
        SceneManager.AddBuildScenes("SplashScreen", "SMScene1", "SMScene2", "SMScene3", "SMScene4");
        SceneManager.LoadScene("SMScene3");
        Engine.Frame(1f / 60);
        // The shape is stored before the scene component exists, so it is already in place when
        // the scene starts.
        GameManager.Instance.ItemShapeSelect = shape;
        GameObject host = Make("Scene3", type);
        MonoBehaviour scene = host.GetComponent<MonoBehaviour>();
        GameObject[] items = Enumerable.Range(0, 6).Select(i => Make("Item" + i)).ToArray();
        // Every item waits at x 12, so an x of 12 later means that item never came in.
        Array.ForEach(items, item => item.transform.localPosition = new Vector3(12, 0));
        if (scene is SMScene3 scene3)
        {
            // All four shape sets point at the same six items, so one fixture serves any shape
            // from 1 to 4.
            scene3.MyItemsSequance = Enumerable.Range(0, 4).Select(_ => new SMScene3.ShapesItem { Items = items }).ToArray();
            scene3.MixAnimShape = Enumerable.Range(0, 4).Select(_ => new SMScene3.AnimationSet { Items = Sprites("Frame", 5) }).ToArray();
        }
        else
        {
            Set(scene, "Items", items);
            Set(scene, "MixAnimShape", Sprites("Frame", 5));
        }
        // Each field gets its own named sprite list, so asserts can tell which index was picked
        // from a name such as ColorBotle10.
        foreach (string field in new[] { "ColorBotle", "ColorSplash", "SemiFinalLayer", "FinalLayer", "Mixanim", "shavingCreamImage" })
        {
            Set(scene, field, Sprites(field));
        }
        // Colour i of the gradient has red i/12, which lets the drop's tint show which gradient
        // index a colour button used.
        Set(scene, "ColorGradient", Enumerable.Range(0, 12).Select(i => new Color(i / 12f, 0, 1, 1)).ToArray());
        Set(scene, "ColorPanel", Make("ColorPanel"));
        Set(scene, "MixBar", Make("MixBar"));
        ((GameObject)scene.GetType().GetField("ColorPanel").GetValue(scene)).SetActive(false);
        // The glue hand's tween ends at y -3, the value checked after CallGlue.
        Button("GlueHand", host, "GlueHandClick", 0, null, typeof(DOTweenAnimation)).GetComponent<DOTweenAnimation>().endValueV3 = new Vector3(0, -3);
        Button("HWHand", host, "HandWashClick", 0, null, typeof(Animator));
        Button("SHCream", host, "HandShakeup", 0, "HandShaveClick", typeof(SpriteRenderer));
        GameObject bottle = Button("BotleColor", host, "ColorDrop", 0, null, typeof(SpriteRenderer));
        Make("Label", bottle, typeof(SpriteRenderer));
        Button("MHand1", host, "HandHit", 0, null, typeof(Animator));
        Button("NextBtn", host, "NextScene");
        Button("Color3", host, "colorBottleSelection", 3);
        Button("Color10", host, "colorBottleSelection", 10);
        // The cream layer starts at scale zero so its growth while the button is held can be
        // measured.
        Make("BSHCream").transform.localScale = Vector3.zero;
        Names("BGlue", "BHWash", "Bowl", "HAND");
        foreach (string name in new[] { "MBMixFL", "BSplash", "MBMix", "MBMix1", "MBMix2" })
        {
            Make(name, typeof(SpriteRenderer));
        }
        foreach (string name in new[] { "GlueParticle", "HWPart", "ShCreamParticle", "ColorDropParticle", "ColorDropParticle10" })
        {
            Make(name, typeof(ParticleSystem));
        }
        Make("MBMix11", typeof(SpriteMask));
        Make("Jelly", typeof(_2dxFX_Jelly));
        Sounds("Glue", "oil", "shavingCream", "SlimePunch");
        Prefab("LoadingCanvas", typeof(Image), typeof(FadeScreen));
        // One frame lets the scene's start-up work run before the test begins.
        Engine.Frame(1f / 60);
        return scene;
    }

    [Theory]
    [InlineData(typeof(SMScene3), 1, "3.5 3.5 -2.5 3.5 -2.5", "SMScene2")]
    [InlineData(typeof(SMScene3), 2, "3.5 3.5 P 3.5 3.5", "SMScene2")]
    [InlineData(typeof(SMScene3), 3, "3.5 3.5 P 3.5 3.5", "SMScene2")]
    [InlineData(typeof(SMScene3), 4, "-2.5 3.5 3.5 P 3.5", "SMScene2")]
    [InlineData(typeof(SMScene3Mixing), 4, "-2.5 3.5 3.5 P 3.5", "SMScene1")]
    public void ItemsComeInOneByOneAndTheShapeOpensTheColourPanelAtItsStep(Type type, int shape, string steps, string escapeScene)
    {
        MonoBehaviour scene = MixingScene(type, shape);
        Engine.Run(1f);
        // The first item arrives within the first second, and the mix starts on its first shape
        // frame.
        Assert.Equal((3.5f, 1.5f), (At("Item0").x, At("Item0").y));
        Assert.Equal("Frame1", Get<SpriteRenderer>("MBMixFL").sprite.name);
        string[] step = steps.Split(' ');
        for (int i = 1; i <= step.Length; i++)
        {
            // Each message is followed by 1.05 s, enough for the next item's move to finish.
            scene.gameObject.SendMessage("CallingNextItems");
            Engine.Run(1.05f);
            Assert.Equal(step[i - 1] == "P" ? 12f : float.Parse(step[i - 1]), At("Item" + i).x);
            // Once a "P" step has been reached the panel is expected to stay shown.
            Assert.Equal(steps.Split(' ').Take(i).Contains("P"), GameObject.Find("ColorPanel") != null);
        }
        // Escape leads back to SMScene2 from SMScene3 and to SMScene1 from SMScene3Mixing.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(1f / 60);
        Assert.Equal(escapeScene, ActiveScene);
    }

    [Theory]
    [InlineData(typeof(SMScene3), 3, "AdsHandler.ShowIntestitialAdmob")]
    [InlineData(typeof(SMScene3Mixing), 10, "AdsHandler.ShowIntestitial\n")]
    public void GlueWashCreamColourAndMixingLeadToTheNextScene(Type type, int color, string interstitial)
    {
        MonoBehaviour scene = MixingScene(type, 2);
        scene.gameObject.SendMessage("CallGlue");
        // A second CallGlue must still leave the hand at its single tween end of y -3.
        scene.gameObject.SendMessage("CallGlue");
        Engine.Run(1f);
        Assert.Equal(-3f, At("GlueHand").y);
        Tap("GlueHand");
        Assert.Equal("Glue", Sfx);
        Tap("GlueHand");
        Engine.Run(2f);
        // Taps made while a pour runs are not counted: the first two taps together give one
        // quarter, and the third below brings the layer to a half.
        Assert.Equal(0.25f, GameObject.Find("BGlue").transform.localScale.x, 3);
        Tap("GlueHand");
        Engine.Run(2.05f);
        // A tap on the re-enabled hand as it slides away must not lock the later steps.
        Tap("GlueHand");
        Engine.Run(0.55f);
        Assert.Equal((0.5f, -12f, 3.5f), (GameObject.Find("BGlue").transform.localScale.x, At("GlueHand").x, At("Item1").x));

        for (int taps = 1; taps <= 3; taps++)
        {
            Tap("HWHand");
            Engine.Run(1.05f);
            // Each wash tap adds 0.33 after about a second: 0.33, 0.66, then 0.99.
            Assert.Equal(0.33f * taps, GameObject.Find("BHWash").transform.localScale.x, 3);
        }
        Assert.True(Get<Animator>("HWHand").GetBool("Spray1") && Get<ParticleSystem>("HWPart").isPlaying);
        Engine.Run(1.5f);
        // After the third wash the hand leaves to x 12 and the second item arrives.
        Assert.Equal((12f, 3.5f), (At("HWHand").x, At("Item2").x));

        Press(GameObject.Find("SHCream"));
        Engine.Run(1f);
        // Holding the cream for one second grows the layer to between 0.3 and 0.4, tilts the can
        // to -15 and plays its sound; releasing undoes the tilt and the sound.
        Assert.InRange(GameObject.Find("BSHCream").transform.localScale.x, 0.3f, 0.4f);
        Assert.Equal((-15f, "shavingCream"), (GameObject.Find("SHCream").transform.localEulerAngles.z, Sfx));
        Release();
        Assert.Equal((0f, null), (GameObject.Find("SHCream").transform.localEulerAngles.z, Sfx));
        Assert.Null(GameObject.Find("ColorPanel"));
        Press(GameObject.Find("SHCream"));
        Engine.Run(2.5f);
        Release();
        // Another 2.5 s hold completes the layer, disables the button and opens the panel, which
        // for shape 2 belongs to this step.
        Assert.True(GameObject.Find("BSHCream").transform.localScale.x >= 1f);
        Assert.False(Get<cs2dButton>("SHCream").enabled);
        Assert.NotNull(GameObject.Find("ColorPanel"));

        Tap("Color" + color);
        Assert.Equal((color, "SlimePunch"), (GameManager.Instance.ItemColorSelect, Sfx));
        Engine.Run(1.2f);
        Assert.Equal("ColorBotle" + color, Get<SpriteRenderer>("BotleColor").sprite.name);
        Assert.Equal(("ColorSplash" + color, "SemiFinalLayer" + color, "FinalLayer" + color), (Get<SpriteRenderer>("BSplash").sprite.name, Get<SpriteRenderer>("MBMix1").sprite.name, Get<SpriteMask>("MBMix11").sprite.name));
        // The bottle's label child is shown only for colours 1 to 9.
        Assert.Equal(color <= 9, GameObject.Find("BotleColor").transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Tap("BotleColor");
        Assert.Null(GameObject.Find("ColorPanel"));
        // Colours 10 and up use a particle named by their number and are not tinted from the
        // gradient.
        ParticleSystem drop = Get<ParticleSystem>(color < 10 ? "ColorDropParticle" : "ColorDropParticle" + color);
        Assert.True(drop.isPlaying);
        if (color < 10)
        {
            // The drop uses gradient index color - 1: for colour 3 that is index 2, red 2/12 ≈
            // 0.167.
            Assert.Equal((color - 1) / 12f, drop.startColor.r, 3);
        }
        Engine.Run(3.9f);
        Assert.Null(GameObject.Find("MixBar"));
        Engine.Run(0.3f);
        // The mix bar appears between 3.9 s and 4.2 s after the drop tap.
        Assert.NotNull(GameObject.Find("MixBar"));

        // The items' pours step the shape frames before mixing starts.
        for (int frame = 1; frame <= 5; frame++)
        {
            scene.gameObject.SendMessage("ChangeImage");
        }
        // Five ChangeImage messages reach the last shape frame and allow mixing to start.
        Assert.Equal(("Frame5", true), (Get<SpriteRenderer>("MBMixFL").sprite.name, GameManager.Instance.mixStartAfterAnimation));
        GameObject hand = GameObject.Find("MHand1");
        // In each round, only the first tap advances the mix frame; the second is ignored until
        // HandsOff re-arms the hand, so eight rounds reach Mixanim8.
        for (int hit = 0; hit < 8; hit++)
        {
            Tap(hand);
            Assert.Equal("Mixanim" + (hit + 1), Get<SpriteRenderer>("MBMix").sprite.name);
            Tap(hand);
            Assert.Equal("Mixanim" + (hit + 1), Get<SpriteRenderer>("MBMix").sprite.name);
            // The end of the mixing clip.
            scene.gameObject.SendMessage("HandsOff");
        }
        // The ninth hit finishes mixing, and 2.05 s later the next button has moved into place.
        Tap(hand);
        Engine.Run(2.05f);
        Assert.Equal((2.19f, -2.13f), (At("NextBtn").x, At("NextBtn").y));

        Tap("NextBtn");
        Assert.Equal("SlimePunch", Sfx);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<FadeScreen>());
        Engine.Run(0.15f);
        Assert.Contains(interstitial, Log);
        // The load lands between 1.45 s and 1.55 s after the next-button tap.
        Engine.Run(1.3f);
        Assert.Equal("SMScene3", ActiveScene);
        Engine.Run(0.1f);
        Assert.Equal("SMScene4", ActiveScene);
    }
}
