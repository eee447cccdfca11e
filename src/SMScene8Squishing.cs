/*
 * Runs a slime-squishing activity. Start fills three sprite slots from per-colour arrays using the
 * shared ItemColorSelect. HandClick animates a press whose needle sweep ends in IncreaseinBar, and
 * HandclickUp either springs everything back or, once four hits are counted, reveals the broken
 * shape and calls BtnCall. countHits is the shared state: it rises only when a needle sweep
 * finishes and returns to zero only on completion. Objects are located by name with
 * GameObject.Find each time they are used.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SMScene8Squishing : MonoBehaviour
{
    /// <summary>
    /// Hand sprites by press stage: index 0 is at rest, 1 is pressing and 2 is fully pressed.
    /// HandClick and HandclickUp step through them, so the array needs at least three entries.
    /// </summary>
    public Sprite[] Hands;
    /// <summary>
    /// Frames for HandF, indexed the same way as Hands and switched at the same moments.
    /// </summary>
    public Sprite[] Handsf;

    /// <summary>
    /// Per-colour sprite sets, each indexed by ItemColorSelect - 1, so a selection of 1 picks
    /// element 0. FirstShape is the resting shape, SecondShape the squashed shape and
    /// SecondSubShape the piece shown on MBMix4.
    /// </summary>
    public Sprite[] FirstShape, SecondShape, SecondSubShape;

    /// <summary>
    /// Completed presses counted by IncreaseinBar; at four, the next release finishes the activity.
    /// </summary>
    int countHits;
    /// <summary>
    /// Flips on each BtnCall, so an ad is shown on the first, third, fifth call and so on; it
    /// starts false in each new scene instance.
    /// </summary>
    bool showAds;

    private void Start()
    {
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FirstShape[GameManager.Instance.ItemColorSelect-1];
        GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().sprite = SecondSubShape[GameManager.Instance.ItemColorSelect - 1];
        // The broken shape comes from the scene's ImageCollection, found by type; MBMix1 is
        // enabled only in HandclickUp's finishing branch and disabled again in ResetItems.
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().BreakImage[GameManager.Instance.ItemColorSelect - 1];

        AdsHandler.Instance.RemoveBanner();
    }
    private void Update()
    {
    }
    IEnumerator HandClick()
    {
        // Resets MBMix3's position and both sprites first, so a press starts from the resting pose
        // even if the previous release was cut short.
        GameObject.Find("MBMix3").transform.position = new Vector3(-1.33f,0.5f,0);
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FirstShape[GameManager.Instance.ItemColorSelect-1];
        GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().sprite = SecondSubShape[GameManager.Instance.ItemColorSelect - 1];

        // Timeline: at 0.2 s the hand goes to frame 1 and the press sound starts; at 0.4 s it goes
        // to frame 2 and the tweens begin; at 0.8 s MBMix3 switches to its squashed sprite.
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("Hand").GetComponent<SpriteRenderer>().sprite = Hands[1];
        GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[1];
        GameObject.Find("SquishPress").GetComponent<AudioSource>().PlayDelayed(0.1f);

        yield return new WaitForSeconds(0.2f);
        GameObject.Find("Hand").GetComponent<SpriteRenderer>().sprite = Hands[2];
        GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[2];

        // InBack easing dips slightly before growing MBMix3 to 1.2 over one second.
        GameObject.Find("MBMix3").transform.DOScaleY(1.2f, 1).SetEase(Ease.InBack);
        GameObject.Find("MBMix3").transform.DOScaleX(1.2f, 1).SetEase(Ease.InBack);

        GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("MBMix4").transform.DOScale(0.6f, 0.5f).SetEase(Ease.Linear);

        // The shakes wait one second, so they start as the one-second scale-up ends.
        GameObject.Find("Hand").transform.DOShakeRotation(2,30,5,3).SetDelay(1);
        GameObject.Find("MBMix3").transform.DOShakeRotation(2, 30, 5, 3).SetDelay(1);
        GameObject.Find("MBMix4").transform.DOShakeRotation(2, 30, 5, 3).SetDelay(1);

        // A hit is counted only when the one-second sweep to -65 degrees completes. If HandclickUp
        // pauses the needle first, IncreaseinBar is never reached and countHits is unchanged.
        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, -65), 1f).SetEase(Ease.Linear).OnComplete(IncreaseinBar);

        yield return new WaitForSeconds(0.4f);
        // HandclickUp later restores the FirstShape sprite at (-1.13, 0.39).
        GameObject.Find("MBMix3").transform.position = new Vector3(-2.14f, -0.18f, 0);
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = SecondShape[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[2];
    }
    void IncreaseinBar()
    {
        countHits++;
        // Fill is countHits / 4: 1 gives 0.25, 2 gives 0.5, 3 gives 0.75 and 4 fills the bar, each
        // animated over half a second.
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countHits / 4f, .5f);

        // Carries the needle on from -65 to -90 degrees once the hit has registered.
        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, -90), 0.5f).SetEase(Ease.Linear);

        GameObject.Find("StarParticle").GetComponent<ParticleSystem>().Play();
        // Moves the star particle along the iTween path named ParticlePath over two seconds while
        // it plays.
        iTween.MoveTo(GameObject.Find("StarParticle"), iTween.Hash("movetopath", true, "path", iTweenPath.GetPath("ParticlePath"), "time", 2));
    }
    IEnumerator HandclickUp()
    {
        // With fewer than four hits the release undoes the press and returns to the resting pose;
        // otherwise it ends the activity.
        if (countHits < 4)
        {
            StopCoroutine("HandClick");
            // Pausing the needle before starting the return keeps a pending sweep to -65 from
            // completing and counting a hit. The pause and the rotation back to 90 degrees are
            // repeated after 0.4 s.
            GameObject.Find("Needle").transform.DOPause();
            GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 90), 1f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.4f);

            GameObject.Find("Needle").transform.DOPause();
            GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 90), 1f).SetEase(Ease.Linear);


            // Pauses the InBack grow, then shrinks MBMix3 back to scale 1 in 0.2 s.
            GameObject.Find("MBMix3").transform.DOPause();
            GameObject.Find("MBMix3").transform.DOScaleY(1f, 0.2f).SetEase(Ease.Linear);
            GameObject.Find("MBMix3").transform.DOScaleX(1f, 0.2f).SetEase(Ease.Linear);

            GameObject.Find("SquishPress").GetComponent<AudioSource>().Stop();
            GameObject.Find("SquishRelese").GetComponent<AudioSource>().PlayDelayed(0.1f);
            SoundManager.PlaySfx("fabulous");

            yield return new WaitForSeconds(0.3f);

            GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[1];
            GameObject.Find("Hand").GetComponent<SpriteRenderer>().sprite = Hands[1];

            GameObject.Find("MBMix3").transform.DOPause();
            GameObject.Find("MBMix4").transform.DOScale(0.4f, 0.1f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.2f);

            // MBMix4 is hidden only after its 0.1 s shrink to 0.4 has had 0.2 s to run.
            GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = false;

            GameObject.Find("Hand").GetComponent<SpriteRenderer>().sprite = Hands[0];
            GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[0];

            GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FirstShape[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().sprite = SecondSubShape[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix3").transform.position = new Vector3(-1.13f, 0.39f, 0);

            yield return new WaitForSeconds(0.5f);
            GameObject.Find("SquishRelese").GetComponent<AudioSource>().Stop();
        }
        else
        {
            // Completion path: hides the press pieces and the hand and shows the broken shape. It
            // disables the hand's cs2dButton so no further presses arrive.
            yield return new WaitForSeconds(0.3f);
            GameObject.Find("Hand").GetComponent<SpriteRenderer>().sprite = Hands[0];
            GameObject.Find("HandF").GetComponent<SpriteRenderer>().sprite = Handsf[0];

            GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("Hand").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("HandF").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("Hand").GetComponent<cs2dButton>().enabled = false;


            // Zeroes the counter and empties the bar, so a later round starts from no hits.
            countHits = 0;
            GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, .1f);
            BtnCall();

        }
    }
    void BtnCall()
    {
        // Buttons slide to their end positions with delays of 1.5, 2.5, 3.0 and 3.5 s; Back and
        // Forward arrive together.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5, -3, 0), .1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-3, -.6f, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-2, -.6f, 0), 1f).SetDelay(3.0f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-4, -.6f, 0), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector3(-1, -.6f, 0), 1f).SetDelay(3.5f);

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
    void ResetItems()
    {
        // Sends RestBtn back to (0, -13) and reverses the visibility changes made by HandclickUp's
        // completion branch; countHits was already zeroed there.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -13, 0), .1f);
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("HandF").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("Hand").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("Hand").GetComponent<cs2dButton>().enabled = true;

    }
    public void Home()
   {
        // Each navigation handler plays the SlimePunch sound before loading a scene or opening the
        // store page.
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene1");
    }
    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Opens the Google Play listing for this app's own identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SlimeSelection");
    }
    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene9pressing");
    }
}
