/*
 * Builds each slime activity scene from named game objects, drives it with touches, taps and
 * presses frame by frame, and checks the bar fill, stars, sprites, sounds, positions and logged ad
 * calls. Activity<T> sets up what the scenes share, and each test then adds the objects its scene
 * uses by name. One 60th-second frame lets the scene start, and the test then alternates input
 * with Engine.Run and assertions. Every assertion after a run reads the state that many seconds of
 * frames leave, so changing a duration changes what it sees.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class ActivityTests : SceneTest
{
    // What the activity scenes share: the chosen colour, the bar, the result buttons, the pieces.
    static T Activity<T>(string name) where T : MonoBehaviour
    {
        // Colour index 2 is why every asserted sprite name ends in 2, such as ColorSpriteClick2 or
        // BallImage2.
        GameManager.Instance.ItemColorSelect = 2;
        T scene = Add<T>(name);
        GameObject bar = Make("Bar");
        // The bar's fill is what Fill reads, so it starts at 0 for every scene.
        Make("InnerBar", bar, typeof(Image)).GetComponent<Image>().fillAmount = 0;
        // GetField with no flags finds only public instance fields, so the bar and the sprite and
        // prefab fields below are set only on scene types that expose them.
        if (typeof(T).GetField("Bar") != null)
        {
            Set(scene, "Bar", bar);
        }
        Names("Home", "Rate", "Back", "Forward", "JelSet", "Center", "HandHint");
        // The restart handler's name differs between scenes: the first candidate that the scene
        // type declares as a non-public instance method is wired to RestBtn, and First throws if
        // none of the four exists.
        Button("RestBtn", scene.gameObject, new[] { "Rest", "RestBtn", "RestBtnClick", "ResetItems" }.First(m => typeof(T).GetMethod(m, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null));
        Sounds("SlimeBreak", "SlimePunch", "SlimeJiggle", "RacketHit", "fabulous");
        foreach (string field in new[] { "ColorSpriteClick", "FrontColorSpriteClick", "SlimeBigLayer", "SlimeBreak", "BowlColorLayer", "BallImage", "RactHitImage", "FirstShape", "SecondShape", "SecondSubShape", "Frist", "Second", "Third", "SingleFinger", "MultiFinger" }.Where(f => typeof(T).GetField(f) != null))
        {
            Set(scene, field, Sprites(field));
        }
        foreach (string field in new[] { "clickIns", "ins" }.Where(f => typeof(T).GetField(f) != null))
        {
            Set(scene, field, Prefab(field, typeof(SpriteRenderer)));
        }
        return scene;
    }

    static float Fill => Get<Image>("InnerBar").fillAmount;

    /// <summary>
    /// Counts every ShowUnityAd in the log so far, so the ads expected stay at 1 wherever the tests
    /// check them.
    /// </summary>
    static int Ads(string log) => Regex.Matches(log, "ShowUnityAd").Count;

    /// <summary>
    /// A touch that begins at the box's world position and is only read by the frame run here;
    /// Physics.Raycast matches it against the x-y rectangles of the enabled box colliders.
    /// </summary>
    static void Poke(string box)
    {
        Input.SetTouches(new Touch { position = GameObject.Find(box).transform.position, phase = TouchPhase.Began });
        Engine.Frame(1f / 60);
    }

    /// <summary>
    /// Boxes sit at x = -1 and x = 1, so a poke at one box's centre hits that box and not the
    /// other.
    /// </summary>
    static GameObject Box(string name, float x)
    {
        GameObject box = Make(name, typeof(BoxCollider));
        box.transform.localPosition = new Vector3(x, 0);
        return box;
    }

    [Fact]
    public void PokingFillsTheBarWithStarsBurstsTheSlimeAndStartsOver()
    {
        SMScene5Poking scene = Activity<SMScene5Poking>("Scene5");
        Make("MBMix2", typeof(SpriteRenderer));
        Make("MBMix3", typeof(SpriteRenderer));
        Names("JelClickSet", "HandPress");
        Button("Bowl", scene.gameObject, "BowlClick");
        Button("GlowBtn", scene.gameObject, "GlowBtn");
        Array.ForEach(new[] { "SlimePunch", "pok1", "pok2", "pok3", "chime", "SlimeMixing" }, name => Make(name, typeof(AudioSource)));
        Array.ForEach(new[] { "StarF1", "StarF2", "StarF3" }, name => Make(name, typeof(Image)).GetComponent<Image>().enabled = false);
        Make("BgT", typeof(SpriteRenderer));
        Make("BgB", typeof(SpriteRenderer));
        Box("Box1", -1);
        Box("Box4", 1);
        // One frame first, so the scene starts before the bowl is tapped.
        Engine.Frame(1f / 60);
        Tap("Bowl");
        Poke("Box1");
        // Three seconds let the bowl step finish: MBMix2 is gone, MBMix3 is scaled to 1.8, and the
        // poke marks are now parented to MBMix3.
        Engine.Run(3.1f);
        Assert.Null(GameObject.Find("MBMix2"));
        Assert.Equal(1.8f, GameObject.Find("MBMix3").transform.localScale.x);
        Assert.Same(GameObject.Find("MBMix3").transform, GameObject.Find("JelClickSet").transform.parent);
        Poke("Box1");
        Poke("Box4");
        Transform marks = GameObject.Find("JelClickSet").transform;
        Assert.Equal(("ColorSpriteClick2", "FrontColorSpriteClick2"), (marks.GetChild(0).GetComponent<SpriteRenderer>().sprite.name, marks.GetChild(1).GetComponent<SpriteRenderer>().sprite.name));
        Assert.Contains(new[] { "SlimePunch", "pok1", "pok2", "pok3" }, name => Get<AudioSource>(name).isPlaying);
        Engine.Run(0.5f);
        // Three pokes so far leave the bar at 2/50, so the loop numbers its pokes from 3. The
        // stars light at pokes 15, 33 and 50, and the 50th fills the bar.
        Assert.Equal(2 / 50f, Fill, 4);
        for (int pokes = 3; pokes <= 50; pokes++)
        {
            Poke("Box1");
            Assert.Equal(new[] { pokes >= 15, pokes >= 33, pokes >= 50 }, new[] { "StarF1", "StarF2", "StarF3" }.Select(star => Get<Image>(star).enabled));
        }
        Assert.True(Get<AudioSource>("chime").isPlaying);
        // A poke on a full bar bursts the slime: the marks are cleared, five SlimeBreak2 pieces
        // appear and the bar object is removed.
        Poke("Box4");
        Assert.Equal((0, 5, "SlimeBreak"), (marks.childCount, GameObject.Find("JelSet").transform.childCount, Sfx));
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("SlimeBreak2", GameObject.Find("JelSet").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
        Assert.Null(GameObject.Find("Bar"));
        // A poke after the burst leaves no mark once 1.6 seconds have passed.
        Poke("Box1");
        Engine.Run(1.6f);
        Assert.Equal(0, marks.childCount);
        Assert.Equal((-5.5f, -3f), (At("RestBtn").x, At("RestBtn").y));
        // Restart is checked twice, so a second round must start from an empty JelSet and a zero
        // bar, just as the first did. Each round then pokes 51 times, 50 to fill the bar and one
        // to burst it.
        for (int round = 1; round <= 2; round++)
        {
            Tap("RestBtn");
            Engine.Run(3.6f);
            Assert.Equal((0, 0f, 1), (GameObject.Find("JelSet").transform.childCount, Fill, Ads(Log)));
            Assert.Equal((-3f, -0.6f), (At("Home").x, At("Home").y));
            Enumerable.Range(0, 51).ToList().ForEach(_ => Poke("Box1"));
            Engine.Run(1.6f);
        }
        Tap("GlowBtn");
        // The glow darkens BgT's red to 0.4 at once, and both backgrounds are back at 1 within
        // four seconds.
        Assert.Equal(0.4f, Get<SpriteRenderer>("BgT").color.r);
        Engine.Run(4f);
        Assert.Equal((1f, 1f), (Get<SpriteRenderer>("BgT").color.r, Get<SpriteRenderer>("BgB").color.r));
    }

    [Fact]
    public void JigglingWobblesTheSlimeAndBurstsItOnTheNineteenthTap()
    {
        SMScene6Jiggle scene = Activity<SMScene6Jiggle>("Scene6");
        Make("MBMix2", typeof(SpriteRenderer), typeof(_2dxFX_Jelly));
        Button("Bowl", scene.gameObject, "BowlClick");
        Button("Hand1", scene.gameObject, "Hand1Jegle");
        Button("Hand2", scene.gameObject, "Hand2Jegle");
        Button("GlowBtn", scene.gameObject, "GlowBtn");
        Make("chime", typeof(AudioSource));
        Array.ForEach(new[] { "StarF1", "StarF2", "StarF3" }, name => Make(name, typeof(Image)).GetComponent<Image>().enabled = false);
        Make("BgT", typeof(SpriteRenderer));
        Make("BgB", typeof(SpriteRenderer));
        // Bloom and ValueLoops start disabled on the main camera, so the glow check at the end can
        // see the button turn them on and back off.
        Camera.main.gameObject.AddComponent<Bloom>().enabled = false;
        Camera.main.gameObject.AddComponent<ValueLoops>().enabled = false;
        Engine.Frame(1f / 60);
        Assert.Equal("BowlColorLayer2", Get<SpriteRenderer>("MBMix2").sprite.name);
        Tap("Bowl");
        Engine.Run(3.6f);
        Assert.NotNull(GameObject.Find("Bar"));
        // The hands are placed only after the bowl step; their x positions are mirror images, 3.5
        // and -3.5.
        Assert.Equal((3.5f, -3.5f), (At("Hand1").x, At("Hand2").x));
        _2dxFX_Jelly jelly = Get<_2dxFX_Jelly>("MBMix2");
        Tap("Hand1");
        // One tap raises the jelly's Heat and Speed above their resting values, plays SlimeJiggle
        // at volume 0.25 and vibrates. Within three seconds Heat and Speed settle back to 1.
        Assert.InRange(jelly.Heat, 1.9f, 4f);
        Assert.InRange(jelly.Speed, 0.99f, 2f);
        Assert.Equal(("SlimeJiggle", 0.25f), (Sfx, Get<AudioSource>("SoundManager").volume));
        Assert.Contains("Vibrate", Log);
        Engine.Run(3f);
        Assert.Equal((1f, 1f), (Math.Round(jelly.Heat, 1), Math.Round(jelly.Speed, 1)));
        // Eighteen taps fill the bar, 1/18 each. The stars light at taps 5, 12 and 18, and the
        // loop alternates the hands starting with Hand2 because Hand1 gave tap 1.
        Assert.Equal(1 / 18f, Fill, 4);
        for (int taps = 2; taps <= 18; taps++)
        {
            Tap(taps % 2 == 0 ? "Hand2" : "Hand1");
            Assert.Equal(new[] { taps >= 5, taps >= 12, taps >= 18 }, new[] { "StarF1", "StarF2", "StarF3" }.Select(star => Get<Image>(star).enabled));
        }
        Assert.NotNull(GameObject.Find("Bar"));
        // The 19th tap, made with the bar full, bursts the slime into five pieces and disables
        // both hands.
        Tap("Hand1");
        Assert.Null(GameObject.Find("Bar"));
        Assert.Equal(5, GameObject.Find("JelSet").transform.childCount);
        Assert.False(Get<cs2dButton>("Hand1").enabled || Get<cs2dButton>("Hand2").enabled);
        // A tap on a disabled hand sends nothing.
        Tap("Hand1");
        // There are 19 vibrations, one per counted tap, because the tap on a disabled hand added
        // none.
        Assert.Equal(19, Regex.Matches(Log, "Vibrate").Count);
        Engine.Run(3.6f);
        // After the burst, Hand1 has moved to y = -12.5 and the result buttons have come in to y =
        // -0.6. Restart brings Hand1 back to -1.15 and re-enables both hands.
        Assert.Equal((-12.5f, -0.6f, 1), (At("Hand1").y, At("Home").y, Ads(Log)));
        Tap("RestBtn");
        Engine.Run(2.6f);
        Assert.Equal((0, -1.15f, 0f), (GameObject.Find("JelSet").transform.childCount, At("Hand1").y, Fill));
        Assert.True(Get<cs2dButton>("Hand1").enabled && Get<cs2dButton>("Hand2").enabled);
        Tap("GlowBtn");
        Assert.True(Camera.main.GetComponent<Bloom>().enabled && Camera.main.GetComponent<ValueLoops>().enabled);
        Engine.Run(4f);
        Assert.False(Camera.main.GetComponent<Bloom>().enabled || Camera.main.GetComponent<ValueLoops>().enabled);
    }

    [Fact]
    public void RacketHitsSplashTheScreenFillTheBarAndEndOnTheTenth()
    {
        SMScene7Racket scene = Activity<SMScene7Racket>("Scene7");
        Make("MBMix3", typeof(SpriteRenderer));
        Make("MBMix4", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
        GameObject splash = Make("MBMix5");
        Array.ForEach(new[] { "Slip1", "Slip2" }, name => Make(name, splash, typeof(SpriteRenderer), typeof(FallingScreen)).GetComponent<SpriteRenderer>().enabled = false);
        Add<ImageCollection>("Images").ScreenSlipImage = Sprites("ScreenSlip");
        // The racket button calls HitWithRacket and also carries an Animator, whose Hit flag each
        // tap is checked to set.
        Button("Rackets", scene.gameObject, "HitWithRacket", 0, null, typeof(Animator), typeof(SpriteRenderer));
        Engine.Frame(1f / 60);
        Assert.Equal(("BallImage2", "RactHitImage2"), (Get<SpriteRenderer>("MBMix3").sprite.name, Get<SpriteRenderer>("MBMix4").sprite.name));
        Engine.Run(1f);
        // The ball sits at y = -1 after one second and is somewhere between -0.9 and 1.9 half a
        // second later.
        Assert.Equal(-1f, At("MBMix3").y, 4);
        Engine.Run(0.5f);
        Assert.InRange(At("MBMix3").y, -0.9f, 1.9f);
        // The test sends ChangeImageOnHit itself, twice per hit: the first message shows MBMix4
        // and the second hides it. The racket stays disabled through 2.9 seconds and is enabled
        // again within 3.7, except after the tenth hit.
        for (int hit = 1; hit <= 10; hit++)
        {
            Tap("Rackets");
            Assert.True(Get<Animator>("Rackets").GetBool("Hit"));
            Assert.Equal((false, "RacketHit"), (Get<cs2dButton>("Rackets").enabled, Sfx));
            scene.gameObject.SendMessage("ChangeImageOnHit");
            Assert.True(Get<SpriteRenderer>("MBMix4").enabled);
            scene.gameObject.SendMessage("ChangeImageOnHit");
            Assert.False(Get<SpriteRenderer>("MBMix4").enabled);
            Assert.All(new[] { "Slip1", "Slip2" }, name => Assert.Equal((true, "ScreenSlip2"), (Get<SpriteRenderer>(name).enabled, Get<SpriteRenderer>(name).sprite.name)));
            Engine.Run(2.9f);
            Assert.False(Get<cs2dButton>("Rackets").enabled);
            Engine.Run(0.8f);
            Assert.Equal(hit < 10, Get<cs2dButton>("Rackets").enabled);
            if (hit < 10)
            {
                // Nine hits fill the bar, so after hit 4 it reads 4/9. The tenth ends the round,
                // so it has no fill to check.
                Assert.Equal(hit / 9f, Fill, 4);
            }
        }
        Assert.Null(GameObject.Find("Bar"));
        Assert.False(Get<SpriteRenderer>("Rackets").enabled);
        Engine.Run(4f);
        Assert.Equal((-0.6f, 1), (At("Forward").y, Ads(Log)));
        Tap("RestBtn");
        // Restart re-enables the racket and restores the bar at once. A second later the bar is 0,
        // the splash is back at y = 0 and the ball is back at -1.
        Assert.True(Get<SpriteRenderer>("Rackets").enabled && Get<cs2dButton>("Rackets").enabled && GameObject.Find("Bar") != null);
        Engine.Run(1f);
        Assert.Equal((0f, 0f, false), (Fill, At("MBMix5").y, Get<SpriteRenderer>("Slip1").enabled));
        Assert.Equal(-1f, At("MBMix3").y, 4);
        Tap("Rackets");
        scene.gameObject.SendMessage("ChangeImageOnHit");
        scene.gameObject.SendMessage("ChangeImageOnHit");
        // One hit after the restart counts as 1/9 again, so the count restarts too.
        Engine.Run(3.7f);
        Assert.Equal(1 / 9f, Fill, 4);
    }

    [Fact]
    public void SquishingCountsOnlyPressesHeldThroughTheNeedleSwing()
    {
        SMScene8Squishing scene = Activity<SMScene8Squishing>("Scene8");
        // Three hand sprites each; the press shows Hand3 and the release returns to Hand1.
        scene.Hands = Sprites("Hand", 3);
        scene.Handsf = Sprites("HandF", 3);
        Array.ForEach(new[] { "MBMix1", "MBMix3", "MBMix4", "HandF" }, name => Make(name, typeof(SpriteRenderer)));
        Array.ForEach(new[] { "SquishPress", "SquishRelese" }, name => Make(name, typeof(AudioSource)));
        Add<ImageCollection>("Images").BreakImage = Sprites("Break");
        Button("Hand", scene.gameObject, "HandclickUp", 0, "HandClick", typeof(SpriteRenderer));
        // The needle starts at a z angle of 90.
        Make("Needle").transform.localEulerAngles = new Vector3(0, 0, 90);
        Make("StarParticle", typeof(ParticleSystem));
        iTweenPath path = Add<iTweenPath>("Path");
        path.pathName = "ParticlePath";
        path.nodes.AddRange(new[] { new Vector3(0, 0), new Vector3(2, 2), new Vector3(4, 0) });
        Engine.Frame(1f / 60);
        Assert.Equal("Break2", Get<SpriteRenderer>("MBMix1").sprite.name);
        GameObject hand = GameObject.Find("Hand");
        Press(hand);
        // A press released after only 0.9 seconds adds nothing to the bar. It still shows the
        // squeezed shape and plays SquishPress while held.
        Engine.Run(0.9f);
        Assert.Equal(("Hand3", "SecondShape2", true), (Get<SpriteRenderer>("Hand").sprite.name, Get<SpriteRenderer>("MBMix3").sprite.name, Get<SpriteRenderer>("MBMix4").enabled));
        Assert.True(Get<AudioSource>("SquishPress").isPlaying);
        Release();
        Engine.Run(1.5f);
        Assert.Equal((0f, 90f, "fabulous"), (Fill, At("Needle").z + GameObject.Find("Needle").transform.localEulerAngles.z, Sfx));
        Assert.Equal(("Hand1", "FirstShape2", false), (Get<SpriteRenderer>("Hand").sprite.name, Get<SpriteRenderer>("MBMix3").sprite.name, Get<SpriteRenderer>("MBMix4").enabled));
        // Presses held for two seconds each add 1/4, so the fourth fills the bar. The star
        // particle ends at the path's last node, (4, 0).
        for (int hit = 1; hit <= 4; hit++)
        {
            Press(hand);
            Engine.Run(2f);
            Assert.Equal(hit / 4f, Fill, 4);
            Assert.True(Get<ParticleSystem>("StarParticle").isPlaying);
            Release();
            Engine.Run(2f);
        }
        Assert.Equal((4f, 0f), (At("StarParticle").x, At("StarParticle").y));
        // A full bar hides MBMix3, shows the broken MBMix1 and disables the hand, and restart
        // reverses all three.
        Assert.Equal((false, true, false), (Get<SpriteRenderer>("MBMix3").enabled, Get<SpriteRenderer>("MBMix1").enabled, Get<cs2dButton>("Hand").enabled));
        Engine.Run(2f);
        Assert.Equal((0f, -0.6f, 1), (Fill, At("Home").y, Ads(Log)));
        Tap("RestBtn");
        Assert.Equal((true, false, true), (Get<SpriteRenderer>("MBMix3").enabled, Get<SpriteRenderer>("MBMix1").enabled, Get<cs2dButton>("Hand").enabled));
    }

    [Fact]
    public void PressesHeldToTheEndStepTheSlimeAndTheSecondEndsTheRound()
    {
        SMScene9Pressing scene = Activity<SMScene9Pressing>("Scene9");
        Make("Hand").transform.localPosition = new Vector3(0, -7);
        Make("MBMix1", typeof(SpriteRenderer)).transform.localPosition = new Vector3(0, 5);
        Make("MBMix2", typeof(SpriteRenderer));
        Names("Hand1", "Hand2");
        Make("Needle").transform.localEulerAngles = new Vector3(0, 0, 90);
        Make("Slip1", Make("MBMix5"), typeof(SpriteRenderer), typeof(FallingScreen)).GetComponent<SpriteRenderer>().enabled = false;
        GameObject press = Button("PressBtn", scene.gameObject, "PressingUp", 0, "Pressing");
        Engine.Frame(1f / 60);
        Engine.Run(1f);
        Assert.Equal((0f, 0f, 22, "Frist2"), (At("Hand").y, At("MBMix1").y, Get<SpriteRenderer>("MBMix2").sortingOrder, Get<SpriteRenderer>("MBMix1").sprite.name));
        // The expected shape after each press. Short presses (1.5 seconds, i = 0 and 2) keep the
        // current shape, and longer ones (3.05 seconds) step it: Frist2 stays, then Second2, stays
        // Second2, then Third2. That second full press ends the round at i = 3.
        string[] shapes = new[] { "Frist2", "Second2", "Second2", "Third2", "Second2" };
        for (int i = 0; i < shapes.Length; i++)
        {
            Press(press);
            Engine.Run(i == 0 || i == 2 ? 1.5f : 3.05f);
            Assert.InRange(GameObject.Find("Hand1").transform.localScale.x, 0.8f, 0.95f);
            Assert.Equal(shapes[i], Get<SpriteRenderer>("MBMix1").sprite.name);
            Assert.Equal(shapes[i], Get<SpriteRenderer>("MBMix2").sprite.name);
            Release();
            // After the round-ending press, 4.5 seconds bring the hand back to y = -7, hide MBMix2
            // and show the result buttons.
            Engine.Run(i == 3 ? 4.5f : 1.1f);
            Assert.Equal((90f, 1f), (GameObject.Find("Needle").transform.localEulerAngles.z, GameObject.Find("Hand1").transform.localScale.x));
            if (i == 3)
            {
                Assert.Equal((-7f, false, -0.6f, 1), (At("Hand").y, Get<SpriteRenderer>("MBMix2").enabled, At("Forward").y, Ads(Log)));
                Tap("RestBtn");
                // Restart returns the slime to Frist2, so the long press at i = 4 steps it to
                // Second2 again.
                Assert.Equal("Frist2", Get<SpriteRenderer>("MBMix1").sprite.name);
            }
        }
        // The splash is started by message; the Slip1 screen shows within 1.05 seconds. After 2.5
        // seconds MBMix1's scale is 0.7 by 1.3.
        scene.gameObject.SendMessage("ShowSplash");
        Engine.Run(1.05f);
        Assert.True(Get<SpriteRenderer>("Slip1").enabled);
        Engine.Run(1.5f);
        Assert.Equal((0.7f, 1.3f, 1), (GameObject.Find("MBMix1").transform.localScale.x, GameObject.Find("MBMix1").transform.localScale.y, Ads(Log)));
    }

    [Fact]
    public void StretchesToTheBoundFillTheBarUntilTheHandsStopAndResetRestoresThem()
    {
        Activity<SMScene10Stretch>("Scene10");
        ImageCollection images = Add<ImageCollection>("Images");
        Array.ForEach(new[] { "BreakImage", "SplashImage", "StrachBaseLeft", "StrachBaseRight", "StrachLeft", "StrachRight" }, field => Set(images, field, Sprites(field)));
        Array.ForEach(new[] { "MBMix1", "MBMix3" }, name => Make(name, typeof(SpriteRenderer)).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f));
        Make("BarImage", typeof(Image));
        Make("Splash1", Make("MBMix5"), typeof(SpriteRenderer));
        GameObject left = Make("HandL1", typeof(DragBounds1));
        left.transform.localPosition = new Vector3(-2.15f, -1);
        Make("HandR2", typeof(BoxCollider)).transform.localPosition = new Vector3(2.15f, -1);
        // Set to 3 before the first frame so the check below shows the scene clearing the counter
        // to 0 on start.
        GameManager.Instance.countMaxPower = 3;
        Engine.Frame(1f / 60);
        Assert.Equal(("StrachBaseLeft2", "StrachBaseRight2", "BreakImage2", "SplashImage2"), (Get<SpriteRenderer>("MBMix1").sprite.name, Get<SpriteRenderer>("MBMix3").sprite.name, Get<Image>("BarImage").sprite.name, Get<SpriteRenderer>("Splash1").sprite.name));
        Assert.Equal(0, GameManager.Instance.countMaxPower);
        Press(left);
        // A drag to -3.5 moves the right hand to the mirrored 3.5 and swaps in the stretch
        // sprites. It stays inside the bound, so the release counts nothing and the hands and
        // sprites go back.
        Press(new Vector3(-3.5f, -1));
        Assert.Equal((3.5f, "StrachLeft2", "StrachRight2"), (At("HandR2").x, Get<SpriteRenderer>("MBMix1").sprite.name, Get<SpriteRenderer>("MBMix3").sprite.name));
        Release();
        Engine.Run(0.6f);
        Assert.Equal((-2.15f, 0.5f, "StrachBaseLeft2", 0, 0f), (At("HandL1").x, GameObject.Find("MBMix1").transform.localScale.x, Get<SpriteRenderer>("MBMix1").sprite.name, GameManager.Instance.countMaxPower, Fill));
        for (int round = 1; round <= 2; round++)
        {
            for (int stretch = 1; stretch <= 5; stretch++)
            {
                Press(left);
                // A drag to -6 is stopped at -4.5, with the right hand at 4.5 and MBMix3 scaled to
                // 1. Each such stretch adds one to countMaxPower and 1/5 to the bar.
                Press(new Vector3(-6, -1));
                Assert.Equal((-4.5f, 4.5f, 1f, stretch), (At("HandL1").x, At("HandR2").x, GameObject.Find("MBMix3").transform.localScale.x, GameManager.Instance.countMaxPower));
                Release();
                Engine.Run(0.6f);
                Assert.Equal(stretch / 5f, Fill, 4);
                Assert.Equal(-2.15f, At("HandL1").x, 4);
            }
            // The fifth stretch disables both colliders and DragBounds1. Restart puts the hands,
            // scales, sprites, counter and bar back and re-enables them, and the outer loop checks
            // this holds for a second round.
            Assert.False(left.GetComponent<BoxCollider>().enabled || Get<BoxCollider>("HandR2").enabled || left.GetComponent<DragBounds1>().enabled);
            Engine.Run(4f);
            Assert.Equal((-0.6f, 1), (At("Home").y, Ads(Log)));
            Tap("RestBtn");
            Engine.Run(0.6f);
            Assert.Equal((-2.15f, 2.15f, 0.5f, "StrachBaseRight2", 0, 0f), (At("HandL1").x, At("HandR2").x, GameObject.Find("MBMix3").transform.localScale.x, Get<SpriteRenderer>("MBMix3").sprite.name, GameManager.Instance.countMaxPower, Fill));
            Assert.True(left.GetComponent<BoxCollider>().enabled && Get<BoxCollider>("HandR2").enabled && left.GetComponent<DragBounds1>().enabled);
        }
    }

    [Fact]
    public void StickingPressesFillTheBarOncePerAnimationAndTheNextBurstsTheSlime()
    {
        Activity<SMScene11Sticking>("Scene11");
        Make("MBMix1", typeof(SpriteRenderer));
        Add<ImageCollection>("Images").BaseImage = Sprites("Base");
        Names("ClickSet", "Hand1", "Hand2");
        Make("MBMix3", typeof(_2dxFX_Jelly));
        Make("sticky", typeof(AudioSource));
        GameObject box1 = Box("Box1", -1), box2 = Box("Box2", 1);
        Engine.Frame(1f / 60);
        Assert.Equal(("Base2", true), (Get<SpriteRenderer>("MBMix1").sprite.name, AdsHandler.Instance.BannerShown));
        Transform marks = GameObject.Find("ClickSet").transform, pieces = GameObject.Find("JelSet").transform;
        for (int round = 1; round <= 2; round++)
        {
            Tap(box1);
            Tap(box1);
            // Three taps leave two marks, MultiFinger2 and then SingleFinger2, and a fill of 2/30.
            Tap(box2);
            Assert.Equal(("MultiFinger2", "SingleFinger2"), (marks.GetChild(0).GetComponent<SpriteRenderer>().sprite.name, marks.GetChild(1).GetComponent<SpriteRenderer>().sprite.name));
            Engine.Run(0.6f);
            Assert.Equal((2, 2 / 30f, true), (marks.childCount, Fill, Get<AudioSource>("sticky").isPlaying));
            // Each pass waits 2.5 seconds and then taps twice, and the bar gains 2/30 per pass.
            // The 14 passes for counts 4 to 30 bring the 2/30 so far to 30/30.
            for (int count = 4; count <= 30; count += 2)
            {
                Engine.Run(2.5f);
                Tap(box1);
                Tap(box2);
            }
            Engine.Run(2.6f);
            Assert.Equal(1f, Fill, 4);
            // Two taps on a full bar burst the slime: the marks are cleared and five SlimeBreak2
            // pieces appear.
            Tap(box2);
            Tap(box1);
            Assert.Equal((0, 5, "SlimeBreak2"), (marks.childCount, pieces.childCount, pieces.GetChild(4).GetComponent<SpriteRenderer>().sprite.name));
            Engine.Run(4.6f);
            Assert.Equal((0f, -0.6f, 1), (GameObject.Find("MBMix1").transform.localScale.x, At("Back").y, Ads(Log)));
            Tap("RestBtn");
            Engine.Run(0.6f);
            Assert.Equal((0, 0f, 1f, -2.15f), (pieces.childCount, Fill, GameObject.Find("MBMix1").transform.localScale.y, At("Hand1").x));
        }
        // Escape leaves the activity for SlimeSelection.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(1f / 60);
        Assert.Equal("SlimeSelection", ActiveScene);
    }

    [Theory]
    [InlineData(typeof(SMScene5Poking), "0", "SMScene6Jeggling")]
    [InlineData(typeof(SMScene6Jiggle), "SMScene1", "SMScene7Racket")]
    [InlineData(typeof(SMScene7Racket), "SMScene1", "SMScene8Squishing")]
    [InlineData(typeof(SMScene8Squishing), "SMScene1", "SMScene9pressing")]
    [InlineData(typeof(SMScene9Pressing), "SMScene1", "SMScene10Stratch")]
    [InlineData(typeof(SMScene10Stretch), "SMScene1", "SMScene11stick")]
    [InlineData(typeof(SMScene11Sticking), "SMScene1", "SMScene11stick")]
    public void ResultButtonsGoHomeRateBackAndOn(Type activity, string home, string next)
    {
        // The activity's behaviour is disabled, and the object and its SlimePunch sound are kept
        // across loads, so the Home, Back and NextActivity buttons can be tapped one after
        // another.
        GameObject scene = Make("Scene", activity);
        scene.GetComponent<Behaviour>().enabled = false;
        UnityEngine.Object.DontDestroyOnLoad(scene);
        UnityEngine.Object.DontDestroyOnLoad(Sounds("SlimePunch"));
        Button("RateBtn", scene, "Rate");
        Tap("RateBtn");
        // Rate opens the store page built from Application.identifier and plays SlimePunch.
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier, Log);
        Assert.Equal("SlimePunch", Sfx);
        // Each button's handler is called through a tap, and the scene it asks for becomes
        // ActiveScene. The expected names are the ones each activity uses, copied as they stand.
        string[] loaded = new[] { "Home", "Back", "NextActivity" }.Select(button =>
        {
            Button(button + "Btn", scene, button);
            Tap(button + "Btn");
            return ActiveScene;
        }).ToArray();
        Assert.Equal(new[] { home, "SlimeSelection", next }, loaded);
    }
}
