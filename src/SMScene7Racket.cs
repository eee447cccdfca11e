/*
 * Runs a racket minigame: a colored slime ball bounces, a hit stops it and shows a splash, and
 * once the splash pieces fall the ball comes back for the next hit. HitWithRacket starts a hit and
 * locks the racket button. ChangeImageOnHit uses num to tell the first call of a hit from the
 * second, and the second call ends in a drop tween that completes in ResetHit. ResetHit counts the
 * hit on the bar, or ends the round through BtnCall once nine hits are counted. RestBtnClick
 * starts a new round through ResetHit.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SMScene7Racket : MonoBehaviour
{
    public GameObject Bar;
    /// <summary>
    /// Ball and splash sprites are both indexed by ItemColorSelect - 1.
    /// </summary>
    public Sprite[] BallImage;
    public Sprite[] RactHitImage;

    /// <summary>
    /// Number of ChangeImageOnHit calls within the current hit; ResetHit sets it back to 0.
    /// </summary>
    int num;
    /// <summary>
    /// Hits shown on the bar, from 0 to 9.
    /// </summary>
    int  countHits;
    bool showAds;
    
   

    // Use this for initialization
    void Start()
    {
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = BallImage[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().sprite = RactHitImage[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").transform.DOLocalMove(new Vector3(0f, -1, 0), 1f);
        // Waits one second for the first move to finish, then bounces up to y 2 and back forever
        // until paused.
        GameObject.Find("MBMix3").transform.DOLocalMove(new Vector3(0f, 2f, 0), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InBounce).SetDelay(1f);
        Bar.SetActive(true);
        AdsHandler.Instance.RemoveBanner();
        // Removes the banner and then shows it again.
        AdsHandler.Instance.ShowBanner(true);

    }

    // Update is called once per frame
    void Update()
    {

    }


    
    public void HitWithRacket()
    {
        // The racket button stays off until ResetHit turns it back on, so no new hit can start
        // while the splash is falling.
        GameObject.Find("Rackets").GetComponent<Animator>().SetTrigger("Hit");
        // Stops the endless bounce so the ball can be pulled to the center.
        GameObject.Find("MBMix3").transform.DOPause();
        GameObject.Find("MBMix3").transform.DOLocalMove(new Vector3(0f, 0, 0), 0.2f);
        GameObject.Find("Rackets").GetComponent<cs2dButton>().enabled = false;
        GameObject.Find("MBMix4").transform.DOScale(1.5f, 1f);

        SoundManager.PlaySfx("RacketHit");

    }

    private void ChangeImageOnHit()
    {

        // The first call shows the splash. The second hides it, lifts the ball to world height 5,
        // and shows and drops every MBMix5 child with the color's slip sprite. Further calls do
        // nothing until num is reset.
        num++;
        if (num == 1)
        {
            GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = true;

        }
        else if (num == 2)
        {

            GameObject.Find("MBMix4").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("MBMix3").transform.position = new Vector3(0, 5, 0);


            for (int i = 0; i < GameObject.Find("MBMix5").transform.childCount; i++)
            {
                GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<FallingScreen>().Drop();
                GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().ScreenSlipImage[GameManager.Instance.ItemColorSelect - 1];
            }
            // After a 1 s delay MBMix5 sinks to local y -1 over 2 s, and its completion calls
            // ResetHit.
            GameObject.Find("MBMix5").transform.DOLocalMoveY(-1, 2f).SetEase(Ease.Linear).SetDelay(1f).OnComplete(ResetHit);

        }
    }

    private void ResetHit()
    {

        // Trace: countHits starts at 0, so nine calls raise it to 9 and fill the bar; the tenth
        // call takes the else branch and ends the round.
        if (countHits < 9)
        {
            GameObject.Find("Rackets").GetComponent<cs2dButton>().enabled = true;
            GameObject.Find("MBMix3").transform.DOLocalMove(new Vector3(0f, -1, 0), 1f);
            GameObject.Find("MBMix3").transform.DOLocalMove(new Vector3(0f, 2f, 0), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InBounce).SetDelay(1f);
            num = 0;

            for (int i = 0; i < GameObject.Find("MBMix5").transform.childCount; i++)
            {
                GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
            }
            // Puts MBMix5 back at its start so the next drop begins from the same place.
            GameObject.Find("MBMix5").transform.DOLocalMove(new Vector3(0, 0, 0), 0.1f);
            countHits++;
            // Dividing by 9f keeps the result fractional: 4 hits give a fill of about 0.44.
            GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countHits / 9f, 0.5f);
            GameObject.Find("MBMix4").transform.DOScale(1f, 0.1f);
        }
        else
        {
            Bar.SetActive(false);
            // Hides the rackets; RestBtnClick shows them again.
            GameObject.Find("Rackets").GetComponent<SpriteRenderer>().enabled = false;
            BtnCall();
        }
    }

    void BtnCall()
    {
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5f, -3f, 0), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-3f, -0.6f, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-2f, -0.6f, 0), 1f).SetDelay(3f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-4f, -0.6f, 0), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector3(-1f, -0.6f, 0), 1f).SetDelay(3.5f);
        AdsHandler.Instance.RemoveBanner();
        // Ad at the end of the first round, none at the second, one at the third, and so on.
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

    void RestBtnClick()
    {
        Bar.SetActive(true);
        // Shows the rackets again after the last round hid them.
        GameObject.Find("Rackets").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("Rackets").GetComponent<cs2dButton>().enabled = true;
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-12f, -2f, 0), 0.1f);
        // Resetting num keeps the next ChangeImageOnHit call as the first of the pair. ResetHit
        // counts one more hit, so from -1 it empties the bar; it also brings the ball back and
        // hides the splash.
        countHits = -1;
        num = 0;
        ResetHit();
    }

    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene1");
    }

    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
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
        SceneManager.LoadScene("SMScene8Squishing");

    }

    
}
