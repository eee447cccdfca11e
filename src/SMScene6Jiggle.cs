/*
 * Runs a slime-jiggle minigame. Tapping the bowl tips the colored slime out; after that, each call
 * to Hand1Jegle or Hand2Jegle adds one to a shared count, fills a progress bar and lights stars,
 * and the slime bursts into pieces once the count passes 18. Start picks sprites by the 1-based
 * GameManager color choice. Each tap sets the jelly shader's Heat and Speed high, and Update eases
 * them back toward 1. The tween chain BowlClick, DOExtractFromBowl, BarActive sets up the scene, a
 * burst runs Blast and BtnCall, and RestBtn sets up another round.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System.Collections;

public class SMScene6Jiggle : MonoBehaviour
{
    /// <summary>
    /// Indexed by ItemColorSelect - 1, so it needs one sprite per color choice, in selection order;
    /// a choice of 0 would index -1 and throw.
    /// </summary>
    public Sprite[] BowlColorLayer;
    public GameObject Bar;
    /// <summary>
    /// Break-piece sprites used by Blast, indexed the same way as BowlColorLayer.
    /// </summary>
    public Sprite[] SlimeBreak;
    /// <summary>
    /// Shared by both hand handlers and StarShow; it is a float, so countJegle / 18 gives a
    /// fractional fill rather than integer division.
    /// </summary>
    float countJegle;
    /// <summary>
    /// Prefab cloned five times per burst.
    /// </summary>
    public GameObject ins;
    /// <summary>
    /// Holds only the latest clone; RestBtn clears the pieces through JelSet's children instead.
    /// </summary>
    GameObject genInstance;
    /// <summary>
    /// Flipped by BtnCall, so an ad is shown on every other burst.
    /// </summary>
    bool showAds;
    

    void Start()
    {
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        // Hidden until the bowl has left and BarActive runs.
        Bar.SetActive(false);
        showAds = false;
        AdsHandler.Instance.RemoveBanner();
    }

    void Update()
    {
        // The tap handlers set Speed to 1–2 and Heat to 2–4, and these checks lower each by one
        // unit per second until it reaches about 1, so the wobble settles after a tap; for
        // example, Heat 3 falls to about 1 in two seconds.
        if (GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed > 1f)
        {
            GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed -= Time.deltaTime;
        }

        if (GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat > 1f)
        {
            GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat -= Time.deltaTime;
        }

        // Escape is also the Android back key; it returns to slime selection.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SlimeSelection");
        }
    }

    void BowlClick()
    {
        // All three tweens start together, but only the scale tween's completion, after one
        // second, starts DOExtractFromBowl.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-2, 2, 0), 1f);
        GameObject.Find("Bowl").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("Bowl").transform.DOScale(0.7f, 1f).OnComplete(DOExtractFromBowl);
        // Disabling the bowl button stops a second tap from restarting the tip halfway through.
        GameObject.Find("Bowl").GetComponent<cs2dButton>().enabled = false;

        GameObject.Find("HandHint").transform.DOLocalMove(new Vector3(-2f, -12f, 0), 1f);

    }

    void DOExtractFromBowl()
    {
        Debug.Log("Great Enter in Extract");
        // Reparenting to Center keeps the slime in place when the bowl slides away, and makes the
        // following local moves relative to Center.
        GameObject.Find("MBMix2").transform.SetParent(GameObject.Find("Center").transform);
        GameObject.Find("MBMix2").transform.DOLocalJump(new Vector3(0, 0.2f, 0), 3f, 1, 1f);
        // Order 23 draws the slime above sprites with lower sorting orders.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 23;
        // SetParent keeps the world rotation, so the slime still carries the bowl's -65 degree
        // tilt; adding +65 levels it again.
        GameObject.Find("MBMix2").transform.DORotate(new Vector3(0, 0, 65), 0.8f, RotateMode.LocalAxisAdd);
        GameObject.Find("MBMix2").transform.DOScale(new Vector2(1.3f, 1.8f), 1f);
        // The bar appears only after the bowl has slid off, a second after this call; the hands
        // arrive half a second after that.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-12f, 2f, 0), 1f).SetDelay(1f).OnComplete(BarActive);
        //Hand 1 and Hand 2 Move outside
        GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(3.5f, -1, 0), 1f).SetDelay(1.5f);
        GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-3.5f, -1, 0), 1f).SetDelay(1.5f);


    }
    /// <summary>
    /// Completion callback of the bowl's exit tween.
    /// </summary>
    public void BarActive()
    {
        Bar.SetActive(true);
    }


    void Hand1Jegle()
    {
        // Punches the hand one unit left and back, and kicks the jelly shader, which Update then
        // decays.
        GameObject.Find("Hand1").transform.DOPunchPosition(new Vector3(-1f, 0, 0), 0.7f, 1, 1f).SetEase(Ease.OutBack);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat = Random.Range(2f, 4f);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed = Random.Range(1f, 2f);

        // Trace: the 18th call fills the bar to 18/18 and StarShow lights the third star; the 19th
        // makes the count 19, passes the > 18 test and bursts the slime.
        countJegle++;
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countJegle / 18, 0.5f);

        if (countJegle > 18)
        {
            Blast();
            // Zeroed before StarShow runs at the end of this call, so the bursting tap lights no
            // star and the next round counts from zero.
            countJegle = 0;
            // Halts the hands' running tweens before they are sent off screen in 0.1 s.
            GameObject.Find("Hand1").transform.DOPause();
            GameObject.Find("Hand2").transform.DOPause();

            // Shrinks the slime to nothing while Blast's pieces fly out from where it stood.
            GameObject.Find("MBMix2").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
            GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = false;

            GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2f, -12.5f, 0), 0.1f);
            GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2f, -12.5f, 0), 0.1f);

            Bar.SetActive(false);
            BtnCall();
            SoundManager.PlaySfx("SlimeBreak");

        }
        // Sound, vibration and the star check run on every tap, the bursting one included.
        PlaySound();
        Handheld.Vibrate();
        StarShow();
    }

    void Hand2Jegle()
    {

        // Mirrors Hand1Jegle with the punch to the right; the burst branch must match
        // Hand1Jegle's, since either hand can make the 19th tap.
        GameObject.Find("Hand2").transform.DOPunchPosition(new Vector3(1f, 0, 0), 0.7f, 1, 1f).SetEase(Ease.OutBack);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed = Random.Range(1f, 2f);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat = Random.Range(2f, 4f);

        countJegle++;
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countJegle / 18, 0.5f);

        if (countJegle > 18)
        {
            Blast();
            countJegle = 0;
            GameObject.Find("Hand1").transform.DOPause();
            GameObject.Find("Hand2").transform.DOPause();
            GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = false;

            GameObject.Find("MBMix2").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
            GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2f, -12.5f, 0), 0.1f);
            GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2f, -12.5f, 0), 0.1f);
            Bar.SetActive(false);
            BtnCall();
            SoundManager.PlaySfx("SlimeBreak");
        }

        PlaySound();
        Handheld.Vibrate();
        StarShow();
    }

    void StarShow()
    {
        // The count only ever holds whole numbers, so the cast is exact; stars light at 5, 12 and
        // 18 taps, each with the chime.
        if ((int)countJegle == 5)
        {
            GameObject.Find("StarF1").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }

        if ((int)countJegle == 12)
        {
            GameObject.Find("StarF2").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }

        if ((int)countJegle == 18)
        {
            GameObject.Find("StarF3").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }
    }

    void PlaySound()
    {
        // Every branch plays the same jiggle clip, so each tap plays it once whatever number is
        // drawn.
        switch (Random.Range(1, 6))
        {
            case 1:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
            case 2:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
            case 3:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
            case 4:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
            case 5:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
            case 6:
                SoundManager.PlaySfx("SlimeJiggle", 0.25f);
                break;
        }
    }

    void Blast()
    {
        // Moving JelSet to the slime's world position first makes the pieces' local jump targets
        // relative to the burst point.
        GameObject.Find("JelSet").transform.position = GameObject.Find("MBMix2").transform.position;

        // Each clone starts at the world origin under JelSet and makes one 2-unit-high jump over
        // one second to a random local point; the five x ranges run from left (-3 to -1.5) to
        // right (2 to 3), so the pieces spread across the burst.
        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        // Same color index as the bowl sprite in Start.
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-3, -1.5f), UnityEngine.Random.Range(-1, 1f), 0), 2f, 1, 1f);
        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-2f, -1f), UnityEngine.Random.Range(-1, 2f), 0), 2f, 1, 1f);
        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-1, 2f), 0), 2f, 1, 1f);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(1f, 2f), UnityEngine.Random.Range(-1, 2f), 0), 2f, 1, 1f);
        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(2, 3f), UnityEngine.Random.Range(-1, 2f), 0), 2f, 1, 1f);
    }

    void BtnCall()
    {
        // The end buttons slide in one after another: restart at 1.5 s, home at 2.5 s, rate at 3
        // s, back and forward together at 3.5 s.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5f, -3f, 0), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-3f, -0.6f, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-2f, -0.6f, 0), 1f).SetDelay(3f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-4f, -0.6f, 0), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector3(-1f, -0.6f, 0), 1f).SetDelay(3.5f);

        // Ad on the first burst of the scene, none on the second, one on the third, and so on.
        if (!showAds)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
        else
        {
            showAds = false;
        }
    }
    /// <summary>
    /// Brings the hands back after 1.5 s and regrows the slime after 1 s, re-enables the hand
    /// buttons and empties the bar; countJegle was already zeroed by the burst.
    /// </summary>
    void RestBtn()
    {
        GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(3.5f, -1.15f, 0), 1f).SetDelay(1.5f);
        GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-3.5f, -1.15f, 0), 1f).SetDelay(1.5f);
        GameObject.Find("MBMix2").transform.DOScale(new Vector2(1.3f, 1.8f), 1f).SetEase(Ease.OutBack).SetDelay(1f);
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-12f, -2f, 0), 0.1f);
        GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = true;
        GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = true;
        Bar.SetActive(true);
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, 0.1f);
        Bar.SetActive(true);

        SoundManager.PlaySfx("SlimePunch");

        // Brings GlowBtn into view.
        GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(1.7f, 0f, 0), 1f).SetDelay(0.1f);

        // Destroy takes effect only at the end of the frame, so childCount stays the same and the
        // children keep their indexes while the loop walks them.
        for (int i = 0; i < GameObject.Find("JelSet").transform.childCount; i++)
        {
            Destroy(GameObject.Find("JelSet").transform.GetChild(i).gameObject);
        }
    }

    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene1");
    }

    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Opens the store page built from the running app's identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SlimeSelection");
    }
    /// <summary>
    /// An iterator, so calling it does nothing unless it is started with StartCoroutine. It turns
    /// on the camera's Bloom and ValueLoops and darkens both backgrounds for four seconds, then
    /// sets the backgrounds back to white and turns the effects off.
    /// </summary>
    public IEnumerator GlowBtn()
    {
        Camera.main.GetComponent<Bloom>().enabled = true;
        Camera.main.GetComponent<ValueLoops>().enabled = true;
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1f);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1f);
        yield return new WaitForSeconds(4f);
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
        Camera.main.GetComponent<Bloom>().enabled = false;
        Camera.main.GetComponent<ValueLoops>().enabled = false;
    }

    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene7Racket");

    }


    
}
