/*
 * Skins this scene's slime halves, power bar and splash children with sprites for the selected
 * item color and clears the shared power counter. BtnCall slides the end buttons in one after
 * another and shows an ad only on its first call, ResetItems returns pieces, hands and bar to
 * their start state, and the rest play a sound before loading another scene or opening the store
 * page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SMScene10Stretch : MonoBehaviour
{
    bool showAds = false;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(GameManager.Instance.ItemColorSelect - 1);
        // ItemColorSelect is used 1-based: a value of 1 picks index 0 of each ImageCollection
        // array, so it must be at least 1 and within the arrays' lengths.
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseLeft[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseRight[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("BarImage").GetComponent<Image>().sprite = FindObjectOfType<ImageCollection>().BreakImage[GameManager.Instance.ItemColorSelect - 1];
        // Every child of MBMix5 gets the same splash sprite for the chosen color.
        for (int i = 0; i < GameObject.Find("MBMix5").transform.childCount; i++)
        {
            GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().SplashImage[GameManager.Instance.ItemColorSelect - 1];
        }
        GameManager.Instance.countMaxPower = 0;        
        AdsHandler.Instance.RemoveBanner();
        AdsHandler.Instance.ShowBanner(false);
            
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BtnCall()
    {
        // Delays stagger the entrances: reset button at 1.5 s, Home at 2.5 s, Rate at 3 s, Back
        // and Forward together at 3.5 s.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector2(-5f, -3f), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector2(-3f, -0.6f), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector2(-2f, -0.6f), 1f).SetDelay(3f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector2(-4, -0.6f), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector2(-1, -0.6f), 1f).SetDelay(3.5f);

        // The flag limits the ad to the first call; later calls only replay the button tweens.
        if (!showAds)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }      
    }

    void ResetItems()
    {
        // Sends the reset button back to its hidden spot, then restores both slime halves at half
        // scale.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector2(0, -13), 0.1f);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseLeft[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseRight[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix1").transform.DOScale(0.5f, 0.5f);
        GameObject.Find("MBMix3").transform.DOScale(0.5f, 0.5f);

        // Re-enables the hand colliders and the left hand's drag script, then puts both hands back
        // at mirrored positions.
        GameObject.Find("HandL1").GetComponent<BoxCollider>().enabled = true;
        GameObject.Find("HandR2").GetComponent<BoxCollider>().enabled = true;
        GameObject.Find("HandL1").GetComponent<DragBounds1>().enabled = true;
        GameObject.Find("HandL1").transform.localPosition = new Vector3(-2.15f , -1);
        GameObject.Find("HandR2").transform.localPosition = new Vector3(2.15f, -1);

        GameManager.Instance.countMaxPower = 0;
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, 0.1f);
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
        SceneManager.LoadScene("SMScene11stick");
    }
}
