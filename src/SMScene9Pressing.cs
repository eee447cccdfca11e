/*
 * Runs a two-hand slime-pressing activity driven by the public Pressing and PressingUp handlers.
 * Pressing squeezes the hands and both slime halves over three seconds while the needle sweeps to
 * -90 degrees. Only a completed sweep calls ChangeImage; PressingUp pauses everything and springs
 * it back. The second completed press shows the final sprite, removes the hand and MBMix2, and
 * calls BtnCall, which stretches MBMix1 and slides the end buttons in. ChangeLayer resets MBMix2's
 * sorting order whenever a hand move finishes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SMScene9Pressing : MonoBehaviour
{
    /// <summary>
    /// Per-colour sprite stages, indexed by ItemColorSelect - 1: Frist before any press, Second
    /// after the first completed press and Third after the second.
    /// </summary>
    public Sprite[] Frist, Second, Third;

    /// <summary>
    /// Completed three-second presses; ResetItems sets it back to zero.
    /// </summary>
    int numPress;
    bool showAds;
    private void Start()
    {
        // MBMix2's sorting order is raised through ChangeLayer only after the hand's one-second
        // move ends.
        GameObject.Find("Hand").transform.DOLocalMove(new Vector3(0, 0, 0), 1).OnComplete(ChangeLayer);
        GameObject.Find("MBMix1").transform.DOLocalMove(new Vector3(0, 0, 0), 1);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];

        AdsHandler.Instance.RemoveBanner();
    }
    void ChangeLayer()
    {
        // Runs on every hand move's completion, so it also replaces the 20 and 19 set in
        // ChangeImage and ResetItems once the hand arrives.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 22;
    }
    private void Update()
    {
    }
    public void Pressing()
    {
        // A release within the three seconds leaves the press uncounted, since ChangeImage runs
        // only from the needle's OnComplete.
        GameObject.Find("Hand1").transform.DOScale(0.8f, 3f).SetEase(Ease.Linear);
        GameObject.Find("Hand2").transform.DOScale(0.8f, 3f).SetEase(Ease.Linear);

        GameObject.Find("MBMix2").transform.DOScaleY(1f, 3).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOScaleX(1f, 3).SetEase(Ease.Linear);

        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, -90), 3f).SetEase(Ease.Linear).OnComplete(ChangeImage);
    }
    public void PressingUp()
    {
        // Pauses the running squeeze tweens before the return tweens start, so the needle cannot
        // reach -90 and fire ChangeImage.
        GameObject.Find("Hand1").transform.DOPause();
        GameObject.Find("Hand2").transform.DOPause();

        GameObject.Find("Hand1").transform.DOScale(1f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("Hand2").transform.DOScale(1f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("MBMix2").transform.DOPause();
        // The halves go to 0.7 on the axis they were squeezed along, below the 1 that Pressing
        // drives them to.
        GameObject.Find("MBMix2").transform.DOScaleY(0.7f, 0.5f).SetEase(Ease.Linear);

        GameObject.Find("MBMix1").transform.DOPause();
        GameObject.Find("MBMix1").transform.DOScaleX(0.7f, 0.5f).SetEase(Ease.Linear);

        GameObject.Find("Needle").transform.DOPause();
        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 90), 1).SetEase(Ease.Linear);
    }
    public void ChangeImage()
    {
        numPress++;
        // Only the first completion shows Second; the second and any later completion take the
        // final branch.
        if (numPress == 1)
        {
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Second[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Second[GameManager.Instance.ItemColorSelect - 1];
        }
        else
        {
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Third[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Third[GameManager.Instance.ItemColorSelect - 1];
            // The hand moves away to y -7 and MBMix2 is hidden, leaving MBMix1 alone with the
            // Third sprite.
            GameObject.Find("Hand").transform.DOLocalMove(new Vector3(0, -7, 0), 1).OnComplete(ChangeLayer);
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 20;
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().enabled = false;
            BtnCall();
            GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 90), 1).SetEase(Ease.Linear);
        }
    }
    IEnumerator ShowSplash()
    {
        // After one second, each child of MBMix5 is made visible and its FallingScreen Drop is
        // called; BtnCall follows 0.8 s later.
        yield return new WaitForSeconds(1);
        int i;

        for (i = 0; i < GameObject.Find("MBMix5").transform.childCount; i++)
        {
            GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<FallingScreen>().Drop();
        }
        yield return new WaitForSeconds(.5f);

        yield return new WaitForSeconds(.3f);
      
        BtnCall();
    }
    void BtnCall()
    {
        // Stops MBMix1's running tweens, then stretches it to 0.7 wide and 1.3 tall in half a
        // second.
        GameObject.Find("MBMix1").transform.DOPause();
        GameObject.Find("MBMix1").transform.DOPause();
        GameObject.Find("MBMix1").transform.DOScaleY(1.3f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOScaleX(0.7f, 0.5f).SetEase(Ease.Linear);

        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5, -3, 0), .1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-3, -.6f, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-2, -.6f, 0), 1f).SetDelay(3.0f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-4, -.6f, 0), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector3(-1, -.6f, 0), 1f).SetDelay(3.5f);
        // Shows an ad on alternate calls, starting with the first call in this scene instance.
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
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -13, 0), .1f);

        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("Hand").transform.DOLocalMove(new Vector3(0, 0, 0), 1).OnComplete(ChangeLayer);
        // This order of 19 holds only until the hand's move completes and ChangeLayer sets 22.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 19;
        numPress = 0;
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
        SceneManager.LoadScene("SMScene10Stratch");
    }
}
