/*
 * Runs a draggable ingredient in a mixing scene. Pressing it stops its hint pulse, hides its
 * shadow, can swap its sprite, and raises events. Dragging moves it with the pointer, except for
 * ButterClick items. On release inside the XArea/YArea rectangle, it disables its collider and
 * starts a coroutine chosen by ItemsType; that coroutine tips the item, animates bowl layers,
 * particles and sound, then calls CompleteCheck. A release outside the rectangle tweens the item
 * back to ItemOldPosToGoBack and restores its shadow and sprite. CompleteCheck works once, then
 * either brings in nextItem or sends MethodName to reciverObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
[RequireComponent(typeof(BoxCollider))]
public class MixingItems : MonoBehaviour
{
    /// <summary>
    /// Picks which coroutine OnMouseUp starts for a valid drop; ButterClick items skip both the
    /// drag movement and the drop test entirely.
    /// </summary>
    public enum objItemTypes
    {
        Liquied, PowderBowl, SaltandSuger, Butter, ButterClick
    }
    public objItemTypes ItemsType;
    public enum MouseType
    {
        mouseDrag, mouseUp
    }
    public MouseType mouseType;
    /// <summary>
    /// Chooses whether a bowl layer is scaled (itemScale) or moved (ItemMove); the switches have no
    /// branch for none, so none leaves the layer untouched and skips the matching wait in
    /// PowderBowlActive.
    /// </summary>
    public enum ItemMoveOrScale
    {
        itemScale, ItemMove, none
    }
    public ItemMoveOrScale selectMoveScale;
    public ItemMoveOrScale selectMoveScaledown;
    /// <summary>
    /// Chooses what CompleteCheck does after the item leaves: tween nextItem to itemPos, call
    /// MethodName on reciverObject through SendMessage, or nothing.
    /// </summary>
    public enum OnCompleteCall
    {
        ItemCall, MethodCall, none
    }
    public OnCompleteCall onCompleteCall;

    /// <summary>
    /// When set, Start tweens the item to ItemOldPosToGoBack after a 0.5 s delay, so it slides into
    /// its resting place on scene load.
    /// </summary>
    public bool isIAmFirst;
    /// <summary>
    /// Starts an endless yoyo pulse in Start, which OnMouseDown pauses with DOPause on the
    /// transform.
    /// </summary>
    public bool ItemScaleToHint;

    public bool isObjectHaveShadow;
    public GameObject Shadow;
    public bool isChangeObjectImage;
    /// <summary>
    /// Index 1 is shown while the item is held and index 0 is restored after a failed drop, so at
    /// least two sprites are needed when isChangeObjectImage is set.
    /// </summary>
    public Sprite[] ChangeImage;
    public bool isOnDownSoundPlay;
    public AudioClip mouseDownItemSound;
    [Header("Is Object on or off on mouse down and mouse up")]
    public bool isObjectItemOffonDown;
    public GameObject DownObjectOff;
    /// <summary>
    /// The drop test is strict on both axes and uses world position; with XArea (-2, 2) and YArea
    /// (-1, 1), a release at (1.5, 0.5) starts the activity, while one at (2, 0) sends the item
    /// back because the bounds themselves are excluded.
    /// </summary>
    [Header("First x for minimum Value and second one for max value. and same as for YArea")]
    public Vector2 XArea, YArea;
    public bool isItemPosAreaObject;
    /// <summary>
    /// When isItemPosAreaObject is set, this object's position is the pour target; SaltAndSuger
    /// also lowers it by one unit, and that change stays on the object.
    /// </summary>
    public GameObject itemposAreaObj;
    public Vector2 ItemPositionInArea;
    public Ease InAreaEase;
    /// <summary>
    /// Local home position, used by the intro move, by a failed drop, and by CompleteCheck when
    /// OutFromScreen is false.
    /// </summary>
    public Vector3 ItemOldPosToGoBack;
    public Ease BackEase;
    public bool isrotateLeft;
    /// <summary>
    /// Added in world axes when pouring; the return rotation applies only (0, 0, -z), so any x or y
    /// part is not reversed.
    /// </summary>
    public Vector3 itemRotateValue;
    public bool isChangeInJug;
    public bool isPlayJugAnimation;
    public Animator JugAnim;
    public string jugAnimBool;
    /// <summary>
    /// Index 0 is set when pouring starts, the middle entries are stepped by PlayLayerAnim, and the
    /// last entry is set at the end; with four sprites that gives 0 at the drop, then 1 and 2
    /// during the pour, then 3 at the end.
    /// </summary>
    public Sprite[] ChangeSpriteofItem;
    [Header("Scale up Item in bowl"), Space(2)]
    public bool isItemLayerUp;
    public GameObject BowlItemLayerToScaleup;
    public Ease scaleupEase;
    [Header("Move up Item in bowl"), Space(2)]
    public GameObject BowlItemLayerToMove;
    public Vector3 ItemMovePosition;
    public Ease moveupEase;
    [Header("Move Item in bowl")]
    public GameObject BowlItemLayerToMovedown;
    public Vector3 ItemMovePositiondown;
    public Ease movedownEase;
    [Header("Scale down Item in bowl")]
    public bool isItemLayerDown;
    public GameObject PowderItemLayerDown;
    public Ease scaleDownEase;
    [Header("Bowl for butter ")]
    public bool IsClickAble;
    public GameObject bowlForParent;
    /// <summary>
    /// Pieces resting on a tray. The parent of element 0 is treated as the clickable tray, and
    /// DropFromTray reparents every piece into bowlForParent.
    /// </summary>
    public GameObject[] TryeButterPiece;
    /// <summary>
    /// Index of the next piece to drop in OnClickAddButter; once it equals TryeButterPiece.Length,
    /// the next click completes the activity.
    /// </summary>
    int totalClicks;
    public bool isTraySpriteReq;
    public Sprite[] traySprites;

    [Header("Item Particle and Sound")]
    public bool isParticlePlay;
    public bool isPlayLayerAnim;
    public GameObject ItemParticle;
    public bool isItemSoundPlay;
    public AudioClip ItemSound;

    [Header("Item Go out of screen or set to old position. If true  out from the screen else set to old postion ."), Space(2)]
    public bool OutFromScreen;

    public string ToolBarsText;

    private Vector3 screenPoint;
    /// <summary>
    /// Gap between the object and the pointer's world position, taken on press, so a drag keeps the
    /// grab point instead of snapping the centre to the pointer.
    /// </summary>
    private Vector3 offset;

    [Header("Function Calling"), Space(3)]
    public GameObject reciverObject;
    public string MethodName;

    [Header("Next itemCalling Calling")]
    public GameObject nextItem;
    public Vector3 itemPos;

    [Header("If Play Particle on The End of Activity")]
    public ParticleSystem partic;
    public bool isEndParticlePlay;


    [Header("If Play sound on The End of Activity")]
    public AudioClip endSound;
    public bool isPlaySoundOnEndActivity;

    public bool isLiquied;

    public CustomEvent onEvent1 = new CustomEvent();
    public CustomEvent onEvent2 = new CustomEvent();
    public CustomEvent onEvent3 = new CustomEvent();
    public CustomEvent onEvent4 = new CustomEvent();
    /// <summary>
    /// Latched to true by CompleteCheck so the ending effects run at most once per instance,
    /// however often CompleteCheck is called.
    /// </summary>
    private bool oneTimeonly;
    private bool SpoonFill;
    private bool isinRect;
    public bool IsWorldScale;
    /// <summary>
    /// Besides timing the layer scale, scaleUpTime sets the particle duration, the main wait in
    /// each pour coroutine, and the step length in PlayLayerAnim.
    /// </summary>
    public float scaleUpTime = 2f;
    public float moveupTime = 2f;
    public float movedowntime = 2f;
    public float scaleDownTime = 2f;
    [Space(2)]
    public int ToolBarItems = 1;
    /// <summary>
    /// Raised on press, on every drag frame and on release, before the item's own handling; the
    /// null checks skip them when nothing has subscribed.
    /// </summary>
    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;

    void Awake()
    {
        oneTimeonly = false;
    }
    void Start()
    {

        if (isIAmFirst)
            transform.DOLocalMove(ItemOldPosToGoBack, 1f).SetDelay(0.5f).SetEase(BackEase);
        if (ItemScaleToHint)
        {
            Vector3 Scl = transform.localScale;
            // Grows x and y by 0.1 and sets z to 0, so (1, 1, 1) pulses towards (1.1, 1.1, 0);
            // SetLoops(-1, Yoyo) repeats this forever.
            Scl = new Vector3(Scl.x + 0.1f, Scl.y + 0.1f, 0);
            transform.DOScale(Scl, 1f).SetEase(Ease.InCirc, 1f, 1f).SetLoops(-1, LoopType.Yoyo);
        }
        // AudioSource is added only when an item, press or end clip exists; every later PlayOneShot
        // expects this component on the object.
        if(ItemSound!=null ||mouseDownItemSound!=null || endSound!=null)
            gameObject.AddComponent<AudioSource>( );
        // Butter trays that are clicked rather than dragged get their click handling set up once
        // at start.
        if (IsClickAble)
        {
            ClickActive();
        }
    }

    void OnMouseDown()
    {
        // The pointer is converted to world space at depth screenPoint.z, the same depth
        // OnMouseDrag uses, so the offset and the drag positions are in the same plane.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = true;
        if (ActionDownEvent != null)
            ActionDownEvent();

        if (ItemScaleToHint)
        {
            transform.DOPause();
        }
        if (isObjectHaveShadow)
        {
            Shadow.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);
        }
        if (isChangeObjectImage)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = ChangeImage[1];
        }
        if (isObjectItemOffonDown)
        {
            DownObjectOff.SetActive(false);
        }
        if (isOnDownSoundPlay)
            gameObject.GetComponent<AudioSource>().PlayOneShot(mouseDownItemSound);
        onEvent1.Invoke( );
    }
    void CallThisMethodOnMouseDown( )
    {
        Debug.Log("MouseDown event call");
    }
    void OnMouseDrag()
    {
        Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 newPos = Camera.main.ScreenToWorldPoint(v3) + offset;
        // A ButterClick item stays where it is, but still raises ActionMoveEvent on every drag
        // frame.
        if (ItemsType != objItemTypes.ButterClick)
        {
            transform.position = newPos;
        }
        if (ActionMoveEvent != null)
            ActionMoveEvent();
    }

    void OnMouseUp()
    {
        Cursor.visible = true;
        if (ActionUpEvent != null)
            ActionUpEvent();
        if (ItemsType != objItemTypes.ButterClick)
        {
            if (gameObject.transform.position.x > XArea.x && gameObject.transform.position.y > YArea.x && gameObject.transform.position.x < XArea.y && gameObject.transform.position.y < YArea.y)
            {
                // Turning the collider off stops further presses and drags during and after the
                // activity; nothing in this class turns it back on.
                gameObject.GetComponent<Collider>( ).enabled = false;
                if (ItemsType == objItemTypes.Liquied)
                {
                    // Each coroutine is started by its name as a string, so renaming one of these
                    // methods silently breaks the match.
                    StartCoroutine("MilkActivity");
                }
                else if (ItemsType == objItemTypes.PowderBowl)
                {
                    StartCoroutine("PowderBowlActive");
                }
                else
                  if (ItemsType == objItemTypes.SaltandSuger)
                {

                    StartCoroutine("SaltAndSuger");
                }
                else if (ItemsType == objItemTypes.Butter)
                    StartCoroutine("DropFromTray");
            }
            else
            {
                // The failed-drop return takes 0.4 s, which is why the shadow's regrow below is
                // delayed by the same 0.4 s.
                transform.DOLocalMove(new Vector3(ItemOldPosToGoBack.x, ItemOldPosToGoBack.y, ItemOldPosToGoBack.z), 0.4f).SetEase(BackEase);
                if (isObjectHaveShadow)
                {
                    Shadow.transform.DOScale(1, 0.2f).SetEase(Ease.InBack).SetDelay(0.4f);
                }
                if (isChangeObjectImage)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = ChangeImage[0];
                }
                if (isObjectItemOffonDown)
                {
                    DownObjectOff.SetActive(true);
                }

            }
        }
        // onEvent2 fires on every release, including ButterClick items and failed drops.
        onEvent2.Invoke( );

    }
    /// <summary>
    /// Adds a cs2dButton to the tray (the parent of the first butter piece), sets that tray as its
    /// targetObject, and sets its ActionUp to the method name "OnClickAddButter"; TryeButterPiece
    /// must hold at least one element.
    /// </summary>
    void ClickActive()
    {
        TryeButterPiece[0].transform.parent.gameObject.AddComponent<cs2dButton>().targetObject = TryeButterPiece[0].transform.parent.gameObject;
        TryeButterPiece[0].transform.parent.gameObject.GetComponent<cs2dButton>().ActionUp = "OnClickAddButter";
    }
    /// <summary>
    /// Steps through a liquid pour: the item tilts (1 s) while moving to the pour spot (0.5 s).
    /// Then comes either the jug animation or the sprite layer animation, a 1 s wait, the sound,
    /// particles and bowl layer tween, a wait of scaleUpTime and another of 0.5 s, the last sprite,
    /// and the return rotation. With scaleUpTime 2, CompleteCheck runs about 3.5 s after the drop,
    /// while the 1 s return rotation is still under way.
    /// </summary>
    IEnumerator MilkActivity()
    {
        if (isrotateLeft)
        {
            transform.gameObject.transform.DORotate(itemRotateValue, 1f, RotateMode.WorldAxisAdd);
        }
        else
        {
            transform.gameObject.transform.DORotate(itemRotateValue, 1f, RotateMode.WorldAxisAdd);
        }

        if (isItemPosAreaObject)
        {
            transform.gameObject.transform.DOLocalMove(itemposAreaObj.transform.position, 0.5f);

        }
        else
        {
            transform.gameObject.transform.DOLocalMove(ItemPositionInArea, 0.5f);

        }
        if (isPlayJugAnimation)
        {
            JugAnim.SetBool(jugAnimBool, true);
        }
        else
        {
            transform.gameObject.GetComponent<SpriteRenderer>().sprite = ChangeSpriteofItem[0];
            StartCoroutine(PlayLayerAnim( ));
        }
        yield return new WaitForSeconds(1f);
        if (isItemSoundPlay)
        {
            transform.gameObject.GetComponent<AudioSource>().PlayOneShot(ItemSound);
        }
        if (isParticlePlay)
        {
            var mn = ItemParticle.GetComponent<ParticleSystem>().main;
            // MainModule is a struct whose setters write straight to the particle system, so
            // setting duration on the local copy is enough.
            mn.duration = scaleUpTime;
            ItemParticle.GetComponent<ParticleSystem>().Play();
        }
        switch (selectMoveScale)
        {
            case ItemMoveOrScale.itemScale:
                if (isItemLayerUp && BowlItemLayerToScaleup != null)
                {
                    // Scales to a uniform 1 whatever the layer's starting scale is, over
                    // scaleUpTime with scaleupEase.
                    BowlItemLayerToScaleup.transform.DOScale(1f, scaleUpTime).SetEase(scaleupEase);
                }

                break;
            case ItemMoveOrScale.ItemMove:
                if (BowlItemLayerToMove != null)
                {
                    BowlItemLayerToMove.transform.DOLocalMove(ItemMovePosition, moveupTime).SetEase(moveupEase);
                }
                break;
        }
        yield return new WaitForSeconds(scaleUpTime);
        if (isParticlePlay)
        {
            ItemParticle.GetComponent<ParticleSystem>().Stop();
        }
        yield return new WaitForSeconds(0.5f);
        if (!isPlayJugAnimation)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = ChangeSpriteofItem[ChangeSpriteofItem.Length - 1];
        }
        if (isrotateLeft)
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        else
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        CompleteCheck( );

    }
    /// <summary>
    /// Shows entries 1 to Length-2 one by one, each after scaleUpTime/Length seconds, counted from
    /// the drop. With five sprites and scaleUpTime 2, entries 1, 2 and 3 appear at 0.4, 0.8 and 1.2
    /// s. Fewer than three sprites means the loop never runs.
    /// </summary>
    IEnumerator PlayLayerAnim()
    {
        
            for (int i = 1; i < ChangeSpriteofItem.Length - 1; i++)
            {
                yield return new WaitForSeconds(scaleUpTime / ChangeSpriteofItem.Length);
                gameObject.GetComponent<SpriteRenderer>().sprite = ChangeSpriteofItem[i];
            Debug.Log("layer Animation");
            }
        

    }
    /// <summary>
    /// Steps through a powder pour: the tilt and move, then after 1 s the powder layer shrinks or
    /// moves away (selectMoveScaledown) while the bowl layer grows or moves (selectMoveScale). The
    /// coroutine then waits for whichever up-tween ran, rotates back, and waits the full 1 s
    /// rotation before CompleteCheck and onEvent4.
    /// </summary>
    IEnumerator PowderBowlActive()
    {
        if (isrotateLeft)
        {
            transform.gameObject.transform.DORotate(itemRotateValue, 1f, RotateMode.WorldAxisAdd);
        }
        else
        {
            transform.gameObject.transform.DORotate(itemRotateValue, 1f, RotateMode.WorldAxisAdd);
        }

        if (isItemPosAreaObject)
        {
            transform.gameObject.transform.DOLocalMove(itemposAreaObj.transform.position, 0.5f);

        }
        else
        {
            transform.gameObject.transform.DOLocalMove(ItemPositionInArea, 0.5f);
        }
        yield return new WaitForSeconds(1f);
        if (isItemSoundPlay)
        {
            transform.gameObject.GetComponent<AudioSource>().PlayOneShot(ItemSound);
        }
        switch (selectMoveScaledown)
        {
            case ItemMoveOrScale.itemScale:
                if (isItemLayerDown && PowderItemLayerDown != null)
                {
                    PowderItemLayerDown.transform.DOScale(0, scaleDownTime).SetEase(scaleDownEase);
                }
                break;
            case ItemMoveOrScale.ItemMove:
                if (BowlItemLayerToMovedown != null)
                {
                    BowlItemLayerToMovedown.transform.DOLocalMove(ItemMovePositiondown, movedowntime).SetEase(movedownEase);
                }
                Debug.Log("Select MoveScale Down " + movedowntime);
                break;
        }
        switch (selectMoveScale)
        {
            case ItemMoveOrScale.itemScale:
                if (isItemLayerUp)
                {
                    if (BowlItemLayerToScaleup != null)
                    {
                        BowlItemLayerToScaleup.transform.DOScale(1f, scaleUpTime).SetEase(scaleupEase);
                    }
                    // onEvent3 fires whenever isItemLayerUp is set under itemScale, even when
                    // BowlItemLayerToScaleup is null.
                    onEvent3.Invoke( );
                }
                break;
            case ItemMoveOrScale.ItemMove:
                if (BowlItemLayerToMove != null)
                {
                    BowlItemLayerToMove.transform.DOLocalMove(ItemMovePosition, moveupTime).SetEase(moveupEase);
                }
                break;
        }
        if (isParticlePlay)
        {
            var mn = ItemParticle.GetComponent<ParticleSystem>().main;
            mn.duration = scaleUpTime;
            ItemParticle.GetComponent<ParticleSystem>().Play();
        }

        // The wait matches the up-tween that ran: scaleUpTime for itemScale, moveupTime for
        // ItemMove, and no wait for none.
        switch (selectMoveScale)
        {
            case ItemMoveOrScale.itemScale:

                yield return new WaitForSeconds(scaleUpTime);
                break;
            case ItemMoveOrScale.ItemMove:
                yield return new WaitForSeconds(moveupTime);
                break;
        }
        if (isParticlePlay)
        {
            ItemParticle.GetComponent<ParticleSystem>().Stop();
        }
        yield return new WaitForSeconds(0.2f);
        if (isrotateLeft)
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        else
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        yield return new WaitForSeconds(1f);
        CompleteCheck( );
        onEvent4.Invoke( );
    }
    /// <summary>
    /// Turns the shaker to an absolute 180 degrees and moves it to the pour spot. After 1 s it
    /// lowers the target by one unit and shakes towards it: 8 yoyo loops of 0.35 s make 2.8 s, or
    /// four down-and-up cycles, ending back at the starting spot. CompleteCheck runs at 1 +
    /// scaleUpTime + 0.2 s.
    /// </summary>
    IEnumerator SaltAndSuger()
    {
        transform.gameObject.transform.DORotate(new Vector3(0, 0, 180), 1f, RotateMode.Fast);
        if (isItemPosAreaObject)
        {
            transform.gameObject.transform.DOLocalMove(itemposAreaObj.transform.position, 0.5f);

        }
        else
        {
            transform.gameObject.transform.DOLocalMove(ItemPositionInArea, 0.5f);

        }
        yield return new WaitForSeconds(1f);
        if (isItemPosAreaObject)
        {
            itemposAreaObj.transform.position = new Vector3(itemposAreaObj.transform.position.x, itemposAreaObj.transform.position.y - 1, 0);
            transform.gameObject.transform.DOLocalMove(itemposAreaObj.transform.position, 0.35f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.InCirc);
        }
        else
        {
            // The lowered value is written back to ItemPositionInArea, so it stays one unit lower
            // afterwards.
            ItemPositionInArea = new Vector3(ItemPositionInArea.x, ItemPositionInArea.y - 1, 0);

            transform.gameObject.transform.DOLocalMove(ItemPositionInArea, 0.35f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.InCirc);
        }


        if (isItemSoundPlay)
        {
            transform.gameObject.GetComponent<AudioSource>().PlayOneShot(ItemSound);
        }
        if (isParticlePlay)
        {
            var mn = ItemParticle.GetComponent<ParticleSystem>().main;
            mn.duration = scaleUpTime;
            ItemParticle.GetComponent<ParticleSystem>().Play();
        }
        switch (selectMoveScale)
        {
            case ItemMoveOrScale.itemScale:
                if (isItemLayerUp && BowlItemLayerToScaleup != null)
                {
                    BowlItemLayerToScaleup.transform.DOScale(1f, scaleUpTime).SetEase(scaleupEase);
                }

                break;
            case ItemMoveOrScale.ItemMove:
                if (BowlItemLayerToMove != null)
                {
                    BowlItemLayerToMove.transform.DOLocalMove(ItemMovePosition, moveupTime).SetEase(moveupEase);
                }
                break;
        }
        yield return new WaitForSeconds(scaleUpTime);
        if (isParticlePlay)
        {
            ItemParticle.GetComponent<ParticleSystem>().Stop();
        }
        yield return new WaitForSeconds(0.2f);
        // RotateMode.Fast to zero restores the absolute upright angle, unlike the other
        // activities, which undo a relative turn.
        transform.gameObject.transform.DORotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
        CompleteCheck( );
    }

    /// <summary>
    /// Tilts the tray and moves it over the bowl. After 1 s it drops each piece at 0.5 s intervals
    /// (three pieces take 1.5 s), waits 2 s, turns the tray back and completes.
    /// </summary>
    IEnumerator DropFromTray()
    {
        transform.gameObject.transform.DORotate(itemRotateValue, 1f, RotateMode.WorldAxisAdd);
        if (isItemPosAreaObject)
        {
            transform.gameObject.transform.DOLocalMove(itemposAreaObj.transform.position, 0.5f);

        }
        else
        {
            transform.gameObject.transform.DOLocalMove(ItemPositionInArea, 0.5f);
        }

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < TryeButterPiece.Length; i++)
        {
            // SetParent keeps the world position by default, so each piece starts where it was and
            // then tweens to a random local spot in the bowl, with x in [-0.7, 1], y in [-0.1,
            // 0.3] and z at 0.
            TryeButterPiece[i].transform.SetParent(bowlForParent.transform);
            TryeButterPiece[i].transform.DOLocalMove(new Vector2(UnityEngine.Random.Range(-0.7f, 1f), UnityEngine.Random.Range(-0.1f, 0.3f)), 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(2f);
        if (isrotateLeft)
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        else
        {
            transform.gameObject.transform.DORotate(new Vector3(0, 0, itemRotateValue.z * -1), 1f, RotateMode.WorldAxisAdd);
        }
        CompleteCheck( );
    }

    /// <summary>
    /// Each click before the tray is empty punches the next tray piece, makes a copy of it that
    /// jumps into the bowl, hides the original, and moves the index on. The click after the last
    /// piece turns off the tray button, sends the item to local (50, 50, 50), and completes the
    /// activity. With three pieces, clicks one to three drop pieces 0 to 2 and the fourth click
    /// completes.
    /// </summary>
    public void OnClickAddButter()
    {
        Debug.Log(totalClicks);
        if (totalClicks == TryeButterPiece.Length)
        {
            TryeButterPiece[0].transform.parent.gameObject.GetComponent<cs2dButton>().enabled = false;
            transform.DOLocalMove(new Vector3(50, 50, 50), 0.5f);
            CompleteCheck( );
            Debug.Log("Complete Butter");
        }
        else
        {
            TryeButterPiece[totalClicks].transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0.05f), 0.5f, 2, 1).SetRelative( );
            // The copy starts at this item's world position and is reparented under the bowl, so
            // its jump target is in bowl-local space.
            GameObject temporaray = Instantiate(TryeButterPiece[totalClicks], gameObject.transform.position, Quaternion.identity);
            temporaray.transform.SetParent(bowlForParent.transform);
            temporaray.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-0.5f, 0.5f)), 2f, 1, 0.5f);
            TryeButterPiece[totalClicks].GetComponent<SpriteRenderer>( ).enabled = false;
            totalClicks++;
        }
    }
    /// <summary>
    /// Guarded by oneTimeonly. OutFromScreen pauses the tweens already on the transform, such as
    /// the hint pulse, and slides local x to 10; otherwise the item returns home. Then the next
    /// step is triggered, and the end particle and sound play when enabled.
    /// </summary>
    public void CompleteCheck( )
    {
        if (oneTimeonly == false)
        {
            oneTimeonly = true;
            if (OutFromScreen)
            {
                transform.DOPause( );
                transform.DOLocalMoveX(10, 0.5f);
            }
            else
            {
                transform.DOLocalMove(ItemOldPosToGoBack, 0.5f).SetEase(BackEase);
            }
            switch (onCompleteCall)
            {
                case OnCompleteCall.ItemCall:
                    nextItem.transform.DOLocalMove(itemPos, 1f).SetDelay(1f);
                    break;
                case OnCompleteCall.MethodCall:
                    // SendMessage with its default options needs a receiver for MethodName on
                    // reciverObject, or Unity logs an error.
                    reciverObject.SendMessage(MethodName);
                    break;
            }
            if (isEndParticlePlay)
            {
                partic.Play();
            }
            if (isPlaySoundOnEndActivity)
            {
                // Relies on the AudioSource that Start adds when endSound is set.
                gameObject.GetComponent<AudioSource>().PlayOneShot(endSound);
            }
        }
    }
}
