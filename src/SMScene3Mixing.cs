/*
 * Runs a slime-making scene as a chain of tap-driven steps. Items slide in one at a time, and the
 * glue, hand-wash and shaving-cream taps play their effects and then call CallingNextItems, which
 * uses num and GameManager.Instance.ItemShapeSelect to move the next item in or open the color
 * panel. A bottle picked from the panel sets matching sprites, ColorDrop pours it and opens the
 * mixing bar, and mixing taps step through frames until the next button appears. The isclick flag
 * is shared by the glue, wash and color handlers, so only one of their taps is handled at a time,
 * and opening the panel clears it. Objects are looked up by name on every call, so each named
 * object must exist in the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class SMScene3Mixing : MonoBehaviour
{
    public GameObject[] Items;
    public Sprite[] MixAnimShape;
    /// <summary>
    /// Index of the current item in Items. Start shows Items[0], and each CallingNextItems call
    /// adds one before using it.
    /// </summary>
    int num = 0;
    /// <summary>
    /// count counts CallGlue calls. clickClueCount and clickcountWash count the accepted glue and
    /// wash taps.
    /// </summary>
    int count = 0, clickClueCount = 0, clickcountWash = 0, clickcountShave = 0 ;
    /// <summary>
    /// isclick is the lock shared by glue, wash and color taps. ShaveClick is true while cream is
    /// being sprayed, and Update grows BSHCream only while it is set.
    /// </summary>
    bool isclick = false,ShaveClick = false;
    public Sprite[] shavingCreamImage;
    public GameObject ColorPanel;
    public Sprite[] ColorBotle;
    public Sprite[] ColorSplash;
    public Sprite[] SemiFinalLayer;
    public Sprite[] FinalLayer;
    /// <summary>
    /// Indexed by ItemColorSelect - 1 and used only for selections below 10.
    /// </summary>
    public Color[] ColorGradient;
    public GameObject MixBar;
    /// <summary>
    /// Counts mixing taps and indexes Mixanim. Start also reads it while it is 0 to pick the first
    /// pour shape.
    /// </summary>
    int HandHitCount = 0;
    int shapeFrameCount = 0;
    public Sprite[] Mixanim;
    private bool handHits;
    [Serializable]
    public struct AnimationSet
    {
        public Sprite[] Items;
    }
    [Serializable]
    public struct ShapesItem
    {
        public GameObject[] Items;
    }
    // Start is called before the first frame update
    void Start()
    {
        HandHitCount = 0;
        count = 0;
        clickClueCount = 0;
        isclick = false;
        ShaveClick = false;
        this.MixBar.SetActive(false);
        // Later items move to this same spot or to the mirrored left spot (-2.5, 1.5).
        this.Items[0].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
        GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().sprite = MixAnimShape[HandHitCount];
    }
    public void CallingNextItems() {
        // Incremented before use, so the first call moves Items[1].
        num += 1;        
        // The layout depends on the shape. Shape 1 sends items 1, 2 and 4 right and 3 and 5 left,
        // and does nothing from num 6 on. Shapes 2 and 3 open the color panel at num 3, and shape
        // 4 opens it at num 4 and sends item 1 left. Any other shape value does nothing.
        if (GameManager.Instance.ItemShapeSelect == 1) {
            if (num == 1 || num == 2 || num == 4)
            {
                this.Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
            else if (num == 3 || num == 5)
            {
                this.Items[num].transform.DOLocalMove(new Vector2(-2.5f, 1.5f), 1f, false);
            }
        }
        else if (GameManager.Instance.ItemShapeSelect == 2)
        {
            if (num == 3) {
                this.ColorPanel.SetActive(true);
                // Clearing the lock lets the first color-bottle tap through.
                isclick = false;
            }
            else
            {
                this.Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
        }
        else if (GameManager.Instance.ItemShapeSelect == 3)
        {
            if (num == 3)
            {
                this.ColorPanel.SetActive(true);
                isclick = false;
            }
            else
            {
                this.Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
        }
        else if (GameManager.Instance.ItemShapeSelect == 4)
        {
            if (num == 4)
            {
                this.ColorPanel.SetActive(true);
                isclick = false;
            }
            else if (num == 1)
            {
                this.Items[num].transform.DOLocalMove(new Vector2(-2.5f, 1.5f), 1f, false);
            }
            else
            {
                this.Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (ShaveClick) {
            // While the button is held, 0.006 is added each frame to BSHCream's world scale and
            // written back as its local scale, so the growth depends on frame rate.
            if (GameObject.Find("BSHCream").transform.localScale.x < 1f)
            {
                GameObject.Find("BSHCream").transform.localScale = new Vector2(GameObject.Find("BSHCream").transform.lossyScale.x + .006f, GameObject.Find("BSHCream").transform.lossyScale.y + .006f);
            }
            else {
                // Once the scale reaches 1, the cream slides off after 0.5 s, its button turns
                // off, and the color panel opens. Clearing ShaveClick makes this branch run only
                // once.
                GameObject.Find("SHCream").transform.DOLocalMove(new Vector2(-12f, 0f), 1f, false).SetDelay(0.5f);
                GameObject.Find("SHCream").GetComponent<cs2dButton>().enabled = false;
                ColorPanel.SetActive(true);
                this.isclick = false;
                ShaveClick = false;
            }
        }

        // Loads build index 1 on every frame the key is held.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene(1);
        }
    }

    public void CallGlue() {
        count += 1;
        // The glue hand animation plays only on the second call. Calls after that do nothing.
        if (count == 2) {
            GameObject.Find("GlueHand").GetComponent<DOTweenAnimation>().DOPlay();
        }
    }
    IEnumerator GlueHandClick() {

        if (!isclick)
        {
            isclick = true;
            // Each accepted tap scales BGlue to 0.25 × taps: 0.25 on the first and 0.5 on the
            // second.
            this.clickClueCount += 1;
            GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = false;
            // From the third tap on, only isclick is restored; the button stays off.
            if (this.clickClueCount < 3)
            {
                GameObject.Find("BGlue").transform.DOScale(0.25f * this.clickClueCount, 0.5f).SetDelay(0.15f);
                // Four yoyo loops of +20° swing the hand there and back twice, so it ends at its
                // starting angle.
                GameObject.Find("GlueHand").transform.DORotate(new Vector3(0, 0, 20f), 0.2f, RotateMode.LocalAxisAdd).SetLoops(4, LoopType.Yoyo);
                GameObject.Find("GlueParticle").GetComponent<ParticleSystem>().Play();
                SoundManager.PlaySfx("Glue");
                if (this.clickClueCount == 2) { 
                    // The next item is called in at once while the hand waits 1.5 s before
                    // leaving.
                    GameObject.Find("GlueHand").transform.DOLocalMove(new Vector2(-12f,0f), 1f, false).SetDelay(1.5f);
                    CallingNextItems();
                    Debug.Log("Complete");
                }
                // isclick stays set for 2 s, so taps in that window are dropped. After the second
                // tap the button is re-enabled even though the hand has moved off.
                yield return new WaitForSeconds(2f);
                isclick = false;
                GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = true;
            }
            else {
                isclick = false;
            }            
        }
    }

    IEnumerator HandWashClick() {
        if (!isclick)
        {
            isclick = true;
            this.clickcountWash += 1;
            GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = false;
            // Three taps scale BHWash to 0.33, 0.66 and 0.99. The third sends the hand off to the
            // right and advances the sequence.
            if (this.clickcountWash < 4)
            {
                // Six yoyo loops bring the hand back to its starting angle.
                GameObject.Find("HWHand").transform.DORotate(new Vector3(0f, 0f, 10f),0.4f,RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetLoops(6, LoopType.Yoyo);
                GameObject.Find("BHWash").transform.DOScale(0.33f*this.clickcountWash, 0.5f).SetDelay(0.5f);
                GameObject.Find("HWHand").GetComponent<Animator>().SetTrigger("Spray1");
                GameObject.Find("HWPart").GetComponent<ParticleSystem>().Play();
                SoundManager.PlaySfx("oil");
                if (this.clickcountWash == 3) {
                    GameObject.Find("HWHand").transform.DOLocalMove(new Vector2(12f, 0f), 1f, false).SetDelay(1.5f);
                    CallingNextItems();
                    Debug.Log("Complete");
                }

                // One-second lock before the next wash tap is accepted.
                yield return new WaitForSeconds(1f);
                isclick = false;
                GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = true;
            }
            else {
                isclick = false;
            }
        }
    }
    void HandShaveClick() {
        // The guard keeps a repeated press from tilting the can again or restarting the effects.
        if (!ShaveClick) {
            ShaveClick = true;
            GameObject.Find("SHCream").GetComponent<SpriteRenderer>().sprite = shavingCreamImage[1];
            GameObject.Find("SHCream").transform.Rotate(new Vector3(0f,0f,-15f),Space.Self);
            GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Play();
            SoundManager.PlaySfx("shavingCream");
        }
    }
    /// <summary>
    /// Undoes the press: it restores the sprite and the angle, stops the particles and sound, and
    /// clears ShaveClick, which pauses the growth in Update.
    /// </summary>
    void HandShakeup() {
        GameObject.Find("SHCream").GetComponent<SpriteRenderer>().sprite = shavingCreamImage[0];
        GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Stop();
        GameObject.Find("SHCream").transform.Rotate(new Vector3(0f,0f,15f), Space.Self);
        ShaveClick = false;
        SoundManager.StopSfx();
    }

    /// <summary>
    /// num is a 1-based color index. It is stored on GameManager so ColorDrop can read it later.
    /// </summary>
    public void colorBottleSelection(int num) {
        if (!isclick)
        {
            Debug.Log("Ui isclick");
            isclick = true;
            GameManager.Instance.ItemColorSelect = num; // to check which col select
            SoundManager.PlaySfx("SlimePunch");
            // ColorSelect clears isclick about 1.1 s later, so taps made during the swap are
            // ignored.
            StartCoroutine(ColorSelect(num));
        }
        else {
            Debug.Log("Ui isclick is true go and set it to false for click");
        }
    }

    IEnumerator ColorSelect(int num) {
        Debug.Log("Color select num " + num);
        // The bottle is pushed off quickly and its sprites are swapped after 0.5 s while it is out
        // of view, then it slides back.
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(6f, 1.5f), 0.15f, false).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);
        // Colors 10 and above hide the bottle's first child. ColorDrop also treats these numbers
        // differently.
        if (num > 9)
        {
            GameObject.Find("BotleColor").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
        else {
            GameObject.Find("BotleColor").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
        // All four arrays are indexed by num - 1, so each needs at least num entries. For example,
        // num 3 reads element 2 of each.
        GameObject.Find("BotleColor").GetComponent<SpriteRenderer>().sprite = ColorBotle[num - 1];
        GameObject.Find("BSplash").GetComponent<SpriteRenderer>().sprite = ColorSplash[num - 1];
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = SemiFinalLayer[num - 1];
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = FinalLayer[num - 1];
        // The mask uses the same final-layer sprite as MBMix2, so the masked area matches that
        // shape.
        GameObject.Find("MBMix11").GetComponent<SpriteMask>().sprite = FinalLayer[num - 1];
        // Pauses any tween still running on the bottle so it does not fight the return move.
        GameObject.Find("BotleColor").transform.DOPause();
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(2.3f, 0.5f), 0.5f, false).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.6f);
        isclick = false;
    }

    /// <summary>
    /// The pour timeline: at 0 s the bottle tilts and drops, at 1 s the mix layers fade in, at 1.5
    /// s the splash grows, at 3 s the bottle tilts back and leaves as the bowl enlarges, and at 4 s
    /// the hand enters. The color panel is hidden at once.
    /// </summary>
    public void ColorDrop() {
        Debug.Log("Cloor Drop Method Call");
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0f, 0f, 65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(2f, 0f), 0.5f, false).SetEase(Ease.InBack);
        // Colors below 10 tint one shared particle system with ColorGradient. Higher numbers play
        // their own object, found by appending the number: 12 plays ColorDropParticle12.
        if (GameManager.Instance.ItemColorSelect < 10)
        {
            ParticleSystem colerParti = GameObject.Find("ColorDropParticle").GetComponent<ParticleSystem>();
            colerParti.startColor = ColorGradient[(GameManager.Instance.ItemColorSelect-1)];
            colerParti.Play();
            SoundManager.PlaySfx("oil",1f);
        }
        else {
            GameObject.Find("ColorDropParticle" + GameManager.Instance.ItemColorSelect).GetComponent<ParticleSystem>().Play();
        }
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0f, 0f, -65), 0.6f, RotateMode.LocalAxisAdd).SetDelay(3f);
        GameObject.Find("MBMix").GetComponent<SpriteRenderer>().DOFade(1f, 4f).SetDelay(1f);
        GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetDelay(1f);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(12f, 0f), 1f, false).SetDelay(3f).SetEase(Ease.InBack);
        GameObject.Find("BSplash").transform.DOScale(1f, 1f).SetDelay(1.5f);
        GameObject.Find("Bowl").transform.DOScale(1.5f, 1f).SetDelay(3f);
        GameObject.Find("HAND").transform.DOLocalMove(new Vector2(0f, -2.2f), 1f, false).SetDelay(4f).SetEase(Ease.InBack);
        AdsHandler.Instance.RemoveBanner();
        Debug.Log("Banner Remove");
        // The 0.1 s tween starts at 4 s, so the mixing bar opens at about 4.1 s.
        GameObject.Find("MBMix").transform.DOScale(1f, 0.1f).SetDelay(4f).OnComplete(OpenMixingBar);
        PanelOff();
    }
    void OpenMixingBar() {
        this.MixBar.SetActive(true);
    }
    public void PanelOff() {
        this.ColorPanel.SetActive(false);
    }
    public void PanelOn() {
        this.ColorPanel.SetActive(true);
        // Clears the lock so a new color can be picked.
        isclick = false;
    }

    /// <summary>
    /// Each mixing tap shows the next frame from Mixanim for up to 8 taps. The Animator's "Mix"
    /// flag, handHits and the disabled button block further taps until HandsOff clears them. The
    /// tap after the eighth shows the next button.
    /// </summary>
    void HandHit() {
        if (!handHits) {
            handHits = true;
            GameObject.Find("MHand1").GetComponent<cs2dButton>().enabled = false;
            if (HandHitCount < 8)
            {
                // If Mix is still set, the tap is swallowed, but the button stays off and handHits
                // stays set until HandsOff runs.
                if (!GameObject.Find("MHand1").GetComponent<Animator>().GetBool("Mix"))
                {
                    GameObject.Find("MBMix").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount];
                    HandHitCount += 1;
                    GameObject.Find("MHand1").GetComponent<Animator>().SetBool("Mix", true);
                }                
            }
            else {
                // The else branch sets no Mix flag, so this step happens again on any later tap
                // that HandsOff lets through.
                GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f, 1f), 1f);
                GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(2.19f, -2.13f), 1f, false).SetDelay(1f);
            }
        }
    }

    void ChangeMixingAnimFrame() {
        // Must follow at least one counted HandHit: with HandHitCount 0 the index would be -1.
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount - 1];
    }

    /// <summary>
    /// Clears all three tap locks that HandHit sets.
    /// </summary>
    public void HandsOff() {
        Debug.Log("Hands oFf");
        GameObject.Find("MHand1").GetComponent<Animator>().SetBool("Mix", false);
        GameObject.Find("MHand1").GetComponent<cs2dButton>().enabled = true;
        handHits = false;
    }

    /// <summary>
    /// Steps the pour-shape frames up to 5. It keeps its own count, so mixing still starts from
    /// Mixanim[0].
    /// </summary>
    public void ChangeImage()
    {
        if (shapeFrameCount < 5)
        {
            shapeFrameCount += 1;
            GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().sprite = MixAnimShape[shapeFrameCount - 1];
            Debug.Log("Change Image calling");
        }
        // The flag is set from the fourth call on. Calls after the fifth leave MixAnimShape[4]
        // showing but keep setting it.
        if (shapeFrameCount > 3)
        {
            GameManager.Instance.mixStartAfterAnimation = true;
        }
    }

    /// <summary>
    /// The exit timeline: at 0 s the button leaves and a loading canvas from Resources fades in, at
    /// 0.1 s the interstitial is requested, at 0.5 s the fade-out starts, and at 1.5 s the next
    /// build index loads.
    /// </summary>
    IEnumerator NextScene() {
        SoundManager.PlaySfx("SlimePunch");
        GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(12.19f, -2.13f), 0.5f, false);
        GameObject loading = GameObject.Instantiate(Resources.Load("LoadingCanvas") as GameObject);
        loading.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);
        yield return new WaitForSeconds(0.1f);
        AdsHandler.Instance.ShowIntestitial();
        yield return new WaitForSeconds(0.4f);
        loading.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);
        
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
