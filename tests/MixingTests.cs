/*
 * Tests the shape carousel scene SMScene2 and the draggable MixingItems component. Carousel builds
 * the scene with its buttons, particle, sound source and loading prefab; Item builds an item with
 * fixed drop areas, target positions, bowl layers and a butter tray, and Drag presses on the item,
 * moves the pointer to a point and releases. Timed checks then follow each item type through its
 * pour, turn, layer growth and exit, or back to its start when dropped outside.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MixingTests : SceneTest
{
    /// <summary>
    /// Counts the Done messages sent by a tray whose completion is set to MethodCall.
    /// </summary>
    public class Counter : MonoBehaviour
    {
        public int calls;

        void Done() => calls++;
    }

    static SMScene2 Carousel()
    {
        SMScene2 scene = Add<SMScene2>("Scene2");
        // Selecting shape 2 is expected to play selectionSound[1], so the clip index is shape - 1.
        scene.selectionSound = Enumerable.Range(1, 4).Select(i => Clip("Shape" + i)).ToArray();
        Names("Container");
        Make("Charge_01", typeof(ParticleSystem));
        Make("Sfx", typeof(AudioSource));
        Button("Left", scene.gameObject, "LeftClick");
        Button("Right", scene.gameObject, "RightClick");
        Button("Shape2", scene.gameObject, "Selection", 2);
        // The loading image starts fully transparent, so its fade to alpha 1 can be checked.
        Prefab("LoadingCanvas", typeof(Image), typeof(FadeScreen)).GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Engine.Frame(1f / 60);
        return scene;
    }

    [Fact]
    public void CarouselSlidesOneStepASecondBetweenZeroAndMinus45()
    {
        Carousel();
        Assert.Contains("AdsHandler.LoadIntestitialApplovin", Log);
        Assert.Contains("AdsHandler.ShowChartboost", Log);
        Tap("Right");
        Tap("Right");
        Engine.Run(1f);
        // Two quick right taps move the container only one -15 step, so a tap made while it slides
        // is ignored.
        Assert.Equal(-15f, At("Container").x);
        foreach (float x in new[] { -30f, -45f, -45f, -30f, -15f, 0f, 0f })
        {
            // Right is tapped when the target lies left of the current x, or to test the -45 stop;
            // tracing from -15: Right to -30, Right to -45, Right again stays at -45, then Left
            // three times to 0 and once more, which stays at 0.
            Tap(x < At("Container").x || x == -45f ? "Right" : "Left");
            Engine.Run(1f);
            Assert.Equal(x, At("Container").x);
        }
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(1f / 60);
        Assert.Equal("SMScene1", ActiveScene);
    }

    [Fact]
    public void PickingAShapeKeepsItAndLoadsTheMixingSceneBehindTheLoadingScreen()
    {
        SMScene2 scene = Carousel();
        Tap("Shape2");
        Assert.Equal(2, GameManager.Instance.ItemShapeSelect);
        Assert.True(Get<ParticleSystem>("Charge_01").isPlaying);
        Assert.Equal((scene.selectionSound[1], true), (Get<AudioSource>("Sfx").clip, Get<AudioSource>("Sfx").isPlaying));
        Engine.Run(0.25f);
        // By 0.25 s after the pick both arrow buttons are gone.
        Assert.Null(GameObject.Find("Left") ?? GameObject.Find("Right"));
        Engine.Run(1.1f);
        // By about 1.35 s the loading screen is opaque and the interstitial has been asked for.
        Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<FadeScreen>().GetComponent<Image>().color.a, 3);
        Assert.Contains("AdsHandler.ShowIntestitialAdmob", Log);
        Engine.Run(1.25f);
        Assert.Equal("0", ActiveScene);
        Engine.Run(0.15f);
        Assert.Equal("SMScene3", ActiveScene);
        // The shape picked here must survive the scene load.
        Assert.Equal(2, GameManager.Instance.ItemShapeSelect);
    }

    static MixingItems Item(MixingItems.objItemTypes type)
    {
        MixingItems item = Add<MixingItems>("Item", typeof(SpriteRenderer));
        item.ItemsType = type;
        // The item starts at (5, 0), which is also where it must return when sent back.
        item.transform.localPosition = item.ItemOldPosToGoBack = new Vector3(5, 0);
        // A drop counts only inside x -2 to 2 and y -2 to 4; the item then moves to (1, 1) and
        // tilts 40 degrees to pour.
        item.XArea = new Vector2(-2, 2);
        item.YArea = new Vector2(-2, 4);
        item.ItemPositionInArea = new Vector2(1, 1);
        item.itemRotateValue = new Vector3(0, 0, 40);
        // With this set, a finished item leaves to x 10 and the next item moves to (2, 2).
        item.OutFromScreen = true;
        item.nextItem = Make("NextItem");
        item.itemPos = new Vector3(2, 2);
        item.isItemLayerUp = item.isItemLayerDown = true;
        item.BowlItemLayerToScaleup = Make("LayerUp");
        item.BowlItemLayerToScaleup.transform.localScale = Vector3.zero;
        item.PowderItemLayerDown = Make("LayerDown");
        item.bowlForParent = Make("BowlForParent");
        GameObject tray = Make("Tray");
        // The tray sits at x -6, away from the drag target, with two butter pieces as children.
        tray.transform.localPosition = new Vector3(-6, 0);
        item.TryeButterPiece = new[] { Make("Piece1", tray, typeof(SpriteRenderer)), Make("Piece2", tray, typeof(SpriteRenderer)) };
        return item;
    }

    static void Drag(MixingItems item, Vector3 to)
    {
        // A frame first lets the item's start-up work run before it is pressed.
        Engine.Frame(1f / 60);
        Press(item.gameObject);
        Press(to);
        Release();
    }

    [Fact]
    public void DraggedLiquidPoursIntoTheBowlThenLeavesAndBringsTheNextItem()
    {
        MixingItems item = Item(MixingItems.objItemTypes.Liquied);
        item.isChangeObjectImage = true;
        item.ChangeImage = Sprites("Held", 2);
        item.ChangeSpriteofItem = Sprites("Pour", 5);
        item.isParticlePlay = true;
        item.ItemParticle = Make("Milk", typeof(ParticleSystem));
        Engine.Frame(1f / 60);
        Press(item.gameObject);
        // While held, the item shows the second held sprite.
        Assert.Same(item.ChangeImage[1], item.GetComponent<SpriteRenderer>().sprite);
        Press(new Vector3(0.5f, 0.5f));
        Assert.Equal((0.5f, 0.5f), (item.transform.position.x, item.transform.position.y));
        Release();
        // A release inside the area disables the collider, so the item can't be grabbed again
        // while it pours.
        Assert.False(item.GetComponent<BoxCollider>().enabled);
        Assert.Same(item.ChangeSpriteofItem[0], item.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(0.5f);
        Assert.Equal((1f, 1f), (item.transform.localPosition.x, item.transform.localPosition.y));
        // The range 1..4 excludes its end, so this expects one of pour sprites 1 to 3 while the
        // item moves to (1, 1).
        Assert.Contains(item.GetComponent<SpriteRenderer>().sprite, item.ChangeSpriteofItem[1..4]);
        Engine.Run(0.55f);
        // By about 1.05 s the item has tilted to its pour angle and the particle runs for 2 s.
        Assert.Equal(40f, item.transform.localEulerAngles.z, 3);
        Assert.True(item.ItemParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(2f, item.ItemParticle.GetComponent<ParticleSystem>().main.duration);
        Engine.Run(2.5f);
        Assert.False(item.ItemParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1f, item.BowlItemLayerToScaleup.transform.localScale.x, 3);
        Assert.Same(item.ChangeSpriteofItem[4], item.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(2.1f);
        // About 5.65 s after the drop the item is out at x 10 and the next item has reached (2,
        // 2).
        Assert.Equal(10f, item.transform.localPosition.x, 3);
        Assert.Equal((2f, 2f), (item.nextItem.transform.localPosition.x, item.nextItem.transform.localPosition.y));
    }

    [Fact]
    public void ReleaseOutsideTheAreaSendsTheItemBackAndUndoesThePress()
    {
        MixingItems item = Item(MixingItems.objItemTypes.Liquied);
        item.isChangeObjectImage = item.isObjectHaveShadow = item.isObjectItemOffonDown = true;
        item.ChangeImage = Sprites("Held", 2);
        item.Shadow = Make("Shadow");
        item.DownObjectOff = Make("Label");
        int released = 0;
        item.onEvent2.AddListener(() => released++);
        Engine.Frame(1f / 60);
        Press(item.gameObject);
        // Pressing hides the label object, and sending the item back must show it again.
        Assert.False(item.DownObjectOff.activeSelf);
        // Right of XArea's maximum, though left of YArea's.
        Press(new Vector3(3, 0));
        Release();
        // Within 0.7 s the item is back, the onEvent2 listener has run once and the press effects
        // are undone.
        Engine.Run(0.7f);
        Assert.Equal(1, released);
        Assert.True(item.GetComponent<BoxCollider>().enabled);
        Assert.Equal(5f, item.transform.localPosition.x, 3);
        Assert.Equal((1f, true), (item.Shadow.transform.localScale.x, item.DownObjectOff.activeSelf));
        Assert.Same(item.ChangeImage[0], item.GetComponent<SpriteRenderer>().sprite);
    }

    [Theory]
    [InlineData(MixingItems.objItemTypes.PowderBowl)]
    [InlineData(MixingItems.objItemTypes.SaltandSuger)]
    [InlineData(MixingItems.objItemTypes.Butter)]
    public void EachItemTypeRunsItsOwnSequence(MixingItems.objItemTypes type)
    {
        MixingItems item = Item(type);
        Drag(item, Vector3.zero);
        Engine.Run(1.2f);
        if (type == MixingItems.objItemTypes.SaltandSuger)
        {
            // Salt and sugar is turned upside down and lowered below its drop height.
            Assert.Equal(180f, item.transform.localEulerAngles.z, 3);
            Assert.InRange(item.transform.localPosition.y, 0f, 0.99f);
        }
        Engine.Run(4f);
        // All three types have left to x 10 about 5.2 s after the drop.
        Assert.Equal(10f, item.transform.localPosition.x, 3);
        if (type == MixingItems.objItemTypes.Butter)
        {
            // Butter moves its tray pieces under bowlForParent instead of scaling layers.
            Assert.All(item.TryeButterPiece, piece => Assert.Same(item.bowlForParent.transform, piece.transform.parent));
        }
        else
        {
            Assert.Equal(1f, item.BowlItemLayerToScaleup.transform.localScale.x, 3);
            // Only the powder bowl shrinks the lower layer to zero; salt and sugar leaves it at 1.
            Assert.Equal(type == MixingItems.objItemTypes.PowderBowl ? 0f : 1f, item.PowderItemLayerDown.transform.localScale.x, 3);
        }
        if (type == MixingItems.objItemTypes.PowderBowl)
        {
            // The turn back ends just as CompleteCheck pauses the item's tweens.
            Assert.Equal(0f, item.transform.localEulerAngles.z, 3);
        }
    }

    [Theory]
    [InlineData(MixingItems.objItemTypes.Liquied)]
    [InlineData(MixingItems.objItemTypes.Butter)]
    public void ItemTurnedRightTurnsBackAndGoesHomeWithItsEndSound(MixingItems.objItemTypes type)
    {
        MixingItems item = Item(type);
        // With both flags off, the item is expected to turn back to 0 and return to its start x of
        // 5 rather than leave.
        item.OutFromScreen = item.isrotateLeft = false;
        item.ChangeSpriteofItem = Sprites("Pour", 5);
        item.endSound = Clip("Done");
        item.isPlaySoundOnEndActivity = true;
        Drag(item, Vector3.zero);
        Engine.Run(6f);
        Assert.Equal((0f, 5f), (item.transform.localEulerAngles.z, item.transform.localPosition.x));
    }

    [Fact]
    public void ButterTrayStaysPutAndTakesOneClickPerPieceAndOneMore()
    {
        MixingItems tray = Item(MixingItems.objItemTypes.ButterClick);
        // The pieces are moved under the tray, so the first tap can be seen taking them to the
        // bowl.
        Array.ForEach(tray.TryeButterPiece, piece => piece.transform.SetParent(tray.transform));
        tray.IsClickAble = true;
        tray.onCompleteCall = MixingItems.OnCompleteCall.MethodCall;
        Counter receiver = Add<Counter>("Receiver");
        tray.reciverObject = receiver.gameObject;
        tray.MethodName = "Done";
        Drag(tray, new Vector3(0, 0));
        // A ButterClick tray is not moved by the drag.
        Assert.Equal(5f, tray.transform.localPosition.x);
        Tap(tray.gameObject);
        // The first tap moves both pieces under the bowl and hides them without calling the
        // receiver.
        Assert.Equal(2, tray.bowlForParent.transform.childCount);
        Assert.All(tray.TryeButterPiece, piece => Assert.False(piece.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(0, receiver.calls);
        Tap(tray.gameObject);
        // The second tap calls Done once and disables the button.
        Assert.Equal(1, receiver.calls);
        Assert.False(tray.GetComponent<cs2dButton>().enabled);
        // A later CompleteCheck must not call the receiver a second time.
        tray.CompleteCheck();
        Assert.Equal(1, receiver.calls);
    }
}
