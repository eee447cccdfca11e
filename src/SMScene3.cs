/*
 * Runs one step-by-step scene in which the items for the shape held in
 * GameManager.Instance.ItemShapeSelect slide in one by one, each handled by its own tap routine
 * (glue, hand wash, shaving cream) before CallingNextItems brings on the next item or opens the
 * colour panel. A colour choice swaps the bottle, splash and mix sprites, and ColorDrop then plays
 * a timed pour that ends by showing the mixing bar. In the mixing stage HandHit and HandsOff take
 * turns counting taps, and the Next button ends the scene through NextScene. Most objects are
 * looked up by name with GameObject.Find on each use. The isclick flag is shared by the tap
 * routines, the colour selection and the panel methods, so a busy step blocks the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SMScene3 : MonoBehaviour
{
    /// <summary>
    /// One entry per shape, indexed by ItemShapeSelect - 1; Items is in the order the objects slide
    /// in, with Items[0] moved in by Start.
    /// </summary>
    public ShapesItem[] MyItemsSequance;
    [System.Serializable]
    public struct ShapesItem
    {
        public GameObject[] Items;
    }

    /// <summary>
    /// Per-shape frame sets for the MBMixFL renderer; Start shows Items[0] and ChangeImage walks up
    /// to Items[4].
    /// </summary>
    public AnimationSet[] MixAnimShape;
    [System.Serializable]
    public struct AnimationSet
    {
        public Sprite[] Items;
    }
    /// <summary>
    /// num counts CallingNextItems calls and picks the next item; count counts CallGlue calls; the
    /// other three count taps of their own routines.
    /// </summary>
    int num, count, clickClueCount, clickcountWash, clickcountShave;
    /// <summary>
    /// isclick is the shared busy lock for taps and colour selection; ShaveClick is true while the
    /// cream is being sprayed and drives the growth in Update.
    /// </summary>
    bool isclick, ShaveClick;
    public Sprite[] shavingCreamImage;

    public GameObject ColorPanel;
    public Sprite[] ColorBotle;
    public Sprite[] ColorSplash;
    public Sprite[] SemiFinalLayer;
    public Sprite[] FinalLayer;
    public Color[] ColorGradient;
    GameObject[] jelly2d;

    public GameObject MixBar;
    /// <summary>
    /// Used both as the number of counted mixing taps and as the next index into Mixanim.
    /// </summary>
    int HandHitCount;
    int shapeFrameCount;
    public Sprite[] Mixanim;

    void Start()
    {
        HandHitCount = 0;
        count = 0;
        clickClueCount = 0;
        isclick = ShaveClick = false;
        MixBar.SetActive(false);

        // ItemShapeSelect is 1-based, so shape 1 uses MyItemsSequance[0]; a value of 0 would index
        // out of range.
        MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[0].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);

        GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().sprite = 
                                MixAnimShape[GameManager.Instance.ItemShapeSelect - 1].Items[HandHitCount];
    }

    public void CallingNextItems()
    {
        // num starts at 0 and Items[0] was placed in Start, so the first call moves Items[1].
        num++;
        if (GameManager.Instance.ItemShapeSelect == 1)
        {
            // Shape 1 alternates sides: items 1, 2 and 4 go to the right spot, 3 and 5 to the
            // left; a value above 5 moves nothing.
            if (num == 1 || num == 2 || num == 4)
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
            else if (num == 3 || num == 5)
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(-2.5f, 1.5f), 1f, false);
            }
        }
        else if (GameManager.Instance.ItemShapeSelect == 2)
        {
            if (num == 3)
            {
                // For shapes 2 and 3 the third step opens the colour panel instead of moving an
                // item, and clearing isclick lets the first bottle tap through.
                ColorPanel.SetActive(true);
                isclick = false;
            }

            else
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
        }
        else if (GameManager.Instance.ItemShapeSelect == 3)
        {
            if (num == 3)
            {
                ColorPanel.SetActive(true);
                isclick = false;
            }

            else
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);
            }
        }

        else if (GameManager.Instance.ItemShapeSelect == 4)
        {
            // Shape 4 opens the panel one step later, at num 4; num 1 goes left and 2 and 3 go
            // right.
            if (num == 4)
            {
                ColorPanel.SetActive(true);
                isclick = false;
            }

            else if (num == 1)
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(-2.5f, 1.5f), 1f, false);
            }
            else
            {
                MyItemsSequance[GameManager.Instance.ItemShapeSelect - 1].Items[num].transform.DOLocalMove(new Vector2(3.5f, 1.5f), 1f, false);

            }
        }
    }

    private void Update()
    {
        if (ShaveClick)
        {
            // Growth is a fixed 0.006 per frame, so the time to reach full size depends on the
            // frame rate; the loop stops once localScale.x reaches 1.
            if (GameObject.Find("BSHCream").transform.localScale.x < 1f)
            {
                GameObject.Find("BSHCream").transform.localScale =
                new Vector2(GameObject.Find("BSHCream").transform.lossyScale.x + 0.006f,
                GameObject.Find("BSHCream").transform.lossyScale.y + 0.006f);
            }
            else
            {
                // When the cream is full size, the can moves off after half a second, its button
                // is turned off and the colour panel opens; clearing ShaveClick stops this branch
                // running again.
                GameObject.Find("SHCream").transform.DOLocalMove(new Vector2(-12f, 0f), 1f, false).
                SetDelay(.5f);

                GameObject.Find("SHCream").GetComponent<cs2dButton>().enabled = false;
                ColorPanel.SetActive(true);
                isclick = false;
                ShaveClick = false;
            }
        }

        // GetKey is true on every frame the key is held, so the load is requested each of those
        // frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SMScene2");
        }
    }

    public void CallGlue()
    {

        // Only the second call starts the GlueHand tween; later calls pass 2 and do nothing.
        count++;
        if (count == 2)
        {
            GameObject.Find("GlueHand").GetComponent<DOTweenAnimation>().DOPlay();
        }
    }

    IEnumerator GlueHandClick()
    {

        if (!isclick)
        {
            isclick = true;
            clickClueCount++;
            GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = false;
            // After the hand has been re-enabled, a third tap only clears isclick again and leaves
            // the button off.
            if (clickClueCount < 3)
            {
                // BGlue grows in steps of 0.25: first tap to 0.25, second to 0.5.
                GameObject.Find("BGlue").transform.DOScale(.25f * clickClueCount, .5f).SetDelay(.15f); GameObject.Find("GlueHand").transform.DORotate(
                  new Vector3(0f, 0f, 20f), .2f, RotateMode.LocalAxisAdd).SetLoops(4, LoopType.Yoyo);

                GameObject.Find("GlueParticle").GetComponent<ParticleSystem>().Play();
                SoundManager.PlaySfx("Glue");

                // The second tap sends the hand off to the left and advances the sequence.
                if (clickClueCount == 2)
                {
                    GameObject.Find("GlueHand").transform.DOLocalMove
                     (new Vector2(-12f, 0f), 1f, false).SetDelay(1.5f);

                    CallingNextItems();
                    Debug.Log("Complete");
                }

                // The two-second wait keeps the button off and isclick set, so taps during the
                // animation are ignored.
                yield return new WaitForSeconds(2f);
                isclick = false;
                GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = true;
            }
            else
            {
                isclick = false;
            }
        }



    }
    IEnumerator HandWashClick()
    {
        if (!isclick)
        {
            isclick = true;
            clickcountWash++;
            GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = false;
            // Three taps grow BHWash to 0.33, 0.66 and 0.99; the third sends the hand off right
            // and advances the sequence.
            if (clickcountWash < 4)
            {
                GameObject.Find("HWHand").transform.DORotate(
                  new Vector3(0f, 0f, 10f), .4f, RotateMode.LocalAxisAdd).SetLoops(6, LoopType.Yoyo).SetEase(Ease.InOutQuint);

                GameObject.Find("BHWash").transform.DOScale(.33f * clickcountWash, .5f).SetDelay(.5f); GameObject.Find("HWHand")
                    .GetComponent<Animator>().SetTrigger("Spray1");
                GameObject.Find("HWPart").GetComponent<ParticleSystem>().Play();
                SoundManager.PlaySfx("oil");

                if (clickcountWash == 3)
                {
                    GameObject.Find("HWHand").transform.DOLocalMove(new Vector2(12f, 0f), 1f, false).SetDelay(1.5f);
                    CallingNextItems();
                    Debug.Log("Complete");
                }

                // After one second the lock is released and the hand can be tapped again.
                yield return new WaitForSeconds(1f);
                isclick = false;
                GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = true;
            }
            else
            {
                isclick = false;
            }
        }

    }

    void HandShaveClick()
    {
        // ShaveClick guards against a second press restarting the spray while one is in progress.
        if (!ShaveClick)
        {
            ShaveClick = true;
            GameObject.Find("SHCream").GetComponent<SpriteRenderer>().sprite = shavingCreamImage[1];

            // The -15 tilt here is undone by the +15 in HandShakeup, so paired calls leave the
            // can's rotation unchanged.
            GameObject.Find("SHCream").transform.Rotate(new Vector3(0, 0, -15), Space.Self);
            GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Play();
            SoundManager.PlaySfx("shavingCream");


        }
    }
    void HandShakeup()
    {
        GameObject.Find("SHCream").GetComponent<SpriteRenderer>().sprite = shavingCreamImage[0];
        GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Stop();
        GameObject.Find("SHCream").transform.Rotate(new Vector3(0, 0, 15), Space.Self);
        // Clearing ShaveClick halts the cream growth in Update, so growth only happens while the
        // can is held.
        ShaveClick = false;
        SoundManager.StopSfx();

    }
    //********Color Selection Method

    public void colorBottleSelection(int num)
    {
        if (!isclick)
        {
            isclick = true;
            // The 1-based colour number is stored for ColorDrop, which reads it back to pick the
            // particle.
            GameManager.Instance.ItemColorSelect = num;
            SoundManager.PlaySfx("SlimePunch");
            StartCoroutine(ColorSelect(num));
        }
        else
        {
        }
    }

    IEnumerator ColorSelect(int num)
	{
        Debug.Log("Color select num " + num);
        // The bottle moves out first, and the sprites are swapped half a second later while it is
        // out of view.
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(6f, 1.5f), 0.15f, false).SetEase(Ease.InBack);

        yield return new WaitForSeconds(.5f);

        // Colours above 9 hide the bottle's first child renderer; ColorDrop uses the same split at
        // 10.
        if (num > 9)
        {
            GameObject.Find("BotleColor").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {     
            GameObject.Find("BotleColor").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }

        // Every per-colour array is indexed num - 1, so each needs at least as many entries as the
        // highest colour number.
        GameObject.Find("BotleColor").GetComponent<SpriteRenderer>().sprite = ColorBotle[num - 1];

        GameObject.Find("BSplash").GetComponent<SpriteRenderer>().sprite = ColorSplash[num - 1];
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = SemiFinalLayer[num - 1];
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = FinalLayer[num - 1];

        GameObject.Find("MBMix11").GetComponent<SpriteMask>().sprite = FinalLayer[num - 1];

        // Pauses any tween still running on the bottle before the return move is started.
        GameObject.Find("BotleColor").transform.DOPause();

        GameObject.Find("BotleColor").transform.DOLocalMove
            (
            new Vector2(2.3f, .5f),
            .5f, false).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(.6f);
        // Released only after the bottle is back, so a second choice can't overlap this one.
        isclick = false;

    }

    public void ColorDrop()
    {
        Debug.Log("Cloor Drop Method Call");
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0, 0, 65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(2f, 0f), 0.5f, false).SetEase(Ease.InBack);

        // Colours 1 to 9 share one particle tinted from ColorGradient; higher numbers use a
        // particle named by suffix, e.g. colour 12 plays "ColorDropParticle12".
        if (GameManager.Instance.ItemColorSelect < 10)
        {
            ParticleSystem cp = GameObject.Find("ColorDropParticle").GetComponent<ParticleSystem>();
            cp.startColor = ColorGradient[GameManager.Instance.ItemColorSelect - 1];
            cp.Play();
            SoundManager.PlaySfx("oil",1);
        }
        else
        {
            GameObject.Find("ColorDropParticle" + GameManager.Instance.ItemColorSelect).GetComponent<ParticleSystem>().Play();
        }
        // Timeline from the call: pour at 0 s, fades at 1 s, splash at 1.5 s, bottle back upright
        // and off with the bowl grown at 3 s, HAND in at 4 s.
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd).SetDelay(3f);
        GameObject.Find("MBMix").GetComponent<SpriteRenderer>().DOFade(1, 4f).SetDelay(1);
        GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().DOFade(1, 1f).SetDelay(1);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(12f, 0f), 1f, false).SetDelay(3f).SetEase(Ease.InBack);
        GameObject.Find("BSplash").transform.DOScale(1f, 1f).SetDelay(1.5f);
        GameObject.Find("Bowl").transform.DOScale(1.5f, 1f).SetDelay(3f);
        GameObject.Find("HAND").transform.DOLocalMove(new Vector2(0f, -2.2f), 1f, false).SetDelay(4f).SetEase(Ease.InBack);

        // Turns off every jelly effect in the scene so nothing wobbles during mixing.
        for (int i = 0; i < FindObjectsOfType<_2dxFX_Jelly>().Length; i++)
        {
            FindObjectsOfType<_2dxFX_Jelly>()[i].enabled = false;
        }
        AdsHandler.Instance.RemoveBanner();
        Debug.Log("Banner Remove");
        // The short scale tween is used as a 4 s timer; its OnComplete shows the mixing bar after
        // the pour.
        GameObject.Find("MBMix").transform.DOScale(1f, .1f).SetDelay(4f).OnComplete(OpenMixingBar);
        // The panel is hidden at once, while the tweens above are still running.
        PanelOff();
    }

    void OpenMixingBar()
    {
        MixBar.SetActive(true);
    }

    public void PanelOff()
    {
        ColorPanel.SetActive(false);
    }
    public void PanelOn()
    {
        ColorPanel.SetActive(true);
        // Clearing the lock lets the next bottle tap be accepted after the panel reopens.
        isclick = false;
    }
    /// <summary>
    /// Separate lock for the mixing hand, cleared only by HandsOff.
    /// </summary>
    bool handHits;
    /// <summary>
    /// One mixing tap. HandsOff must clear handHits and re-enable the button before another tap
    /// counts. Taps 1 to 8 each show Mixanim[0] to Mixanim[7], so Mixanim needs eight frames.
    /// Once 8 taps are reached, a further tap reveals the Next button.
    /// </summary>
    void HandHit()
    {
        if (!handHits)
        {
            handHits = true;

            GameObject.Find("MHand1").GetComponent<cs2dButton>().enabled = false;
            if (HandHitCount < 8)
            {
                if (!GameObject.Find("MHand1").GetComponent<Animator>().GetBool("Mix"))
                {
                    GameObject.Find("MBMix").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount];
                    HandHitCount++;
                    GameObject.Find("MHand1").GetComponent<Animator>().SetBool("Mix", true);

                }
            }
            else
            {
                GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().DOColor(new Color(1f,1f,1f,1f), 1f);
                GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(2.19f,-2.13f),1f,false).SetDelay(1.0f);
            }
        }
    }

    void ChangeMixingAnimFrame()
    {
        // Shows the frame for the most recent counted tap, so it expects at least one tap from
        // HandHit first.
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount - 1];
    }

    public void HandsOff()
    {
        Debug.Log("Hands oFf");
        // Resetting Mix lets the next HandHit count a tap again.
        GameObject.Find("MHand1").GetComponent<Animator>().SetBool("Mix", false);
        GameObject.Find("MHand1").GetComponent<cs2dButton>().enabled = true;
        handHits = false;
    }

	/// <summary>
	/// Advances the MBMixFL frame up to the fifth. From the fourth frame on, it flags GameManager
	/// so mixing may start. It keeps its own count, so mixing still starts from Mixanim[0].
	/// </summary>
	public void ChangeImage()
	{
        if(shapeFrameCount < 5)
		{
            shapeFrameCount++;
            GameObject.Find("MBMixFL").GetComponent<SpriteRenderer>().sprite = MixAnimShape[GameManager.Instance.ItemShapeSelect - 1].Items[shapeFrameCount - 1];
            Debug.Log("Change Image calling");
        }

        if(shapeFrameCount>3)
		{
            GameManager.Instance.mixStartAfterAnimation = true;
		}
    }


    IEnumerator NextScene()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Moves the Next button off the screen to the right as the scene starts to close.
        GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(12.19f, -2.13f), .5f, false);

        GameObject loading = Instantiate(Resources.Load("LoadingCanvas") as GameObject);
        loading.GetComponent<FadeScreen>().FadeInLoadingScreen(.1f);


        // The interstitial is requested once the fade-in has had 0.1 s.
        yield return new WaitForSeconds(.1f);

        AdsHandler.Instance.ShowIntestitialAdmob();

        yield return new WaitForSeconds(.4f);
        // The fade-out takes 1.4 s but the load follows after 1 s, so the next scene is requested
        // before it ends.
        loading.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);

        yield return new WaitForSeconds(1f);

        // Loads the scene after this one in build order, about 1.5 s after the coroutine starts.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);



    }
}
