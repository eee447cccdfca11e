/*
 * Runs a tap-to-stretch slime mini-game. Update raycasts each mouse press. A hit on "Box1" or
 * "Box2" plays a hand, stretch and sound sequence and adds one to a shared progress count shown on
 * "InnerBar". Each box has its own busy flag, which a tween completion callback clears. Once the
 * count reaches 30, the next hit ends the round: the slime shrinks away, the tap markers are
 * cleared, Blast scatters slime pieces and BtnCall slides the end-screen buttons in. Sprites are
 * picked by GameManager.Instance.ItemColorSelect, used as a 1-based index into each sprite array.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SMScene11Sticking : MonoBehaviour
{

    public GameObject clickIns;
    public GameObject ins;
    /// <summary>
    /// Holds the most recently spawned break piece; Blast reassigns it for each of its five pieces.
    /// </summary>
    private GameObject genInstance;
    /// <summary>
    /// Holds the most recently spawned tap marker, parented under "ClickSet" so the round's end can
    /// clear all markers.
    /// </summary>
    private GameObject containInstance;

    /// <summary>
    /// Gates all tap handling; Start sets it, the round's end clears it and ResetItems sets it
    /// again.
    /// </summary>
    bool isClickSpawn;
    /// <summary>
    /// Number of accepted taps this round; the bar fill is count / 30, so 15 taps give 0.5.
    /// </summary>
    int count;

    public Sprite[] SingleFinger;
    public Sprite[] MultiFinger;

    /// <summary>
    /// Set while the "Box1" sequence runs, so taps on that box are ignored until SignleClickActive
    /// clears it.
    /// </summary>
    bool isSingleClick;
    /// <summary>
    /// Same lock as above for "Box2", cleared by DoubleClickActive.
    /// </summary>
    bool isDoubleClick;

    /// <summary>
    /// Makes BtnCall request the ad only once in this component's lifetime.
    /// </summary>
    bool showAds;

    public Sprite[] SlimeBreak;

    private void Start()
    {
        // ItemColorSelect is 1-based, so 1 selects BaseImage[0].
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().BaseImage[GameManager.Instance.ItemColorSelect - 1];

        isClickSpawn = true;

        AdsHandler.Instance.RemoveBanner();
        AdsHandler.Instance.ShowBanner(false);
    }

    void Update()
    {

        if (isClickSpawn && Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // z is forced to 0 so spawned markers and hand targets sit on the 2D plane, not at the
            // camera's depth.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;


            if (Physics.Raycast(ray, out hit, 100))
            {

                // Checked before the tap is counted, so the 30th tap still plays; only a hit after
                // count reaches 30 runs the ending branch.
                if (count < 30)
                {

                    Debug.Log(" " + hit.collider.name);

                    Debug.Log(mousePos);

                    // "Box1" uses the MultiFinger sprite and "Hand2"; "Box2" below uses
                    // SingleFinger and "Hand1".
                    if (hit.collider.name == "Box1")
                    {
                        if (!isSingleClick)
                        {
                            isSingleClick = true;

                            containInstance = Instantiate(clickIns, mousePos, Quaternion.identity, GameObject.Find("ClickSet").transform);
                            containInstance.GetComponent<SpriteRenderer>().sprite = MultiFinger[GameManager.Instance.ItemColorSelect - 1];
                            containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f, 1), 0.5f);

                            // Timeline: the hand reaches the tap point at 0.5 s and the jelly
                            // effect switches on. It then rises 1.4 units until 1.5 s, when the
                            // effect switches off. Meanwhile "MBMix1" squashes to 0.8 wide from
                            // 0.5 s, then stretches to 1.2 tall, and that last tween's completion
                            // at 2.5 s unlocks this box.
                            GameObject.Find("Hand2").transform.DOLocalMove(mousePos, 0.5f).OnComplete(JellyMove);
                            GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(mousePos.x, mousePos.y + 1.4f, 0), 1f).SetDelay(0.5f).OnComplete(JellyOff);

                            containInstance.GetComponent<SpriteRenderer>().sortingOrder = 67;
                            containInstance.transform.DOScaleY(0.7f, 1).SetDelay(0.5f);
                            GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.8f, 1, 0), 1).SetDelay(0.5f);
                            GameObject.Find("sticky").GetComponent<AudioSource>().PlayDelayed(0.5f);
                            containInstance.transform.DOScale(0, 1).SetDelay(1.5f);
                            GameObject.Find("MBMix1").transform.DOScale(new Vector3(1, 1.2f, 0), 1).SetDelay(1.5f).OnComplete(SignleClickActive);


                            // Progress rises only when a sequence actually starts, so taps on a
                            // locked box don't count.
                            count++;
                            GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount((float)count / 30, 0.5f);
                        }
                    }
                    else if (hit.collider.name == "Box2")
                    {
                        if (!isDoubleClick)
                        {
                            isDoubleClick = true;

                            containInstance = Instantiate(clickIns, mousePos, Quaternion.identity, GameObject.Find("ClickSet").transform);
                            containInstance.GetComponent<SpriteRenderer>().sprite = SingleFinger[GameManager.Instance.ItemColorSelect - 1];
                            containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f, 1), 0.5f);

                            GameObject.Find("Hand1").transform.DOLocalMove(mousePos, 0.5f).OnComplete(JellyMove);
                            // Same timeline as "Box1", but the hand rises 2 units and the marker
                            // grows to 0.5 before shrinking out over 0.5 s.
                            GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(mousePos.x, mousePos.y + 2f, 0), 1f).SetDelay(0.5f).OnComplete(JellyOff);

                            GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.8f, 1, 0), 1).SetDelay(0.5f);
                            GameObject.Find("sticky").GetComponent<AudioSource>().PlayDelayed(0.5f);
                            containInstance.transform.DOScale(0.5f, 1).SetDelay(0.5f);
                            containInstance.transform.DOScale(0, 0.5f).SetDelay(1.5f);
                            GameObject.Find("MBMix1").transform.DOScale(new Vector3(1, 1.2f, 0), 1).SetDelay(1.5f).OnComplete(DoubleClickActive);

                            count++;
                            GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount((float)count / 30, 0.5f);
                        }

                    }
                }
                else
                {
                    // Clearing this first stops further presses from re-running the ending while
                    // its tweens play.
                    isClickSpawn = false;
                    GameObject.Find("MBMix1").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);

                    // Destroy is deferred to the end of the frame, so childCount and the indices
                    // stay stable during this loop.
                    for (int i = 0; i < GameObject.Find("ClickSet").transform.childCount; i++)
                    {
                        Destroy(GameObject.Find("ClickSet").transform.GetChild(i).gameObject);
                    }

                    Blast();

                    BtnCall();
                }
            }
        }

        // GetKey fires on every frame the key is held, so the load may be requested more than
        // once.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SlimeSelection");
        }

    }

    void SignleClickActive()
    {
        isSingleClick = false;

    }

    void DoubleClickActive()
    {
        isDoubleClick = false;
     
    }

    /// <summary>
    /// The jelly effect on "MBMix3" is enabled only while a hand is in contact, from JellyMove to
    /// JellyOff.
    /// </summary>
    void JellyMove()
    {
        GameObject.Find("MBMix3").GetComponent<_2dxFX_Jelly>().enabled=true;
    }


    void JellyOff()
    {
        GameObject.Find("MBMix3").GetComponent<_2dxFX_Jelly>().enabled = false;

    }


    /// <summary>
    /// Moves "JelSet" onto the slime, then spawns five break pieces under it. Each piece gets a
    /// 2-power, single-bounce, 1-second jump to a random local target. The x ranges run from left
    /// (-3 to -1.5) to right (2 to 3), so the pieces spread across the slime.
    /// </summary>
    void Blast()
    {
        GameObject.Find("JelSet").transform.position = GameObject.Find("MBMix3").transform.position;

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-3, -1.5f), UnityEngine.Random.Range(-1f, 1f)), 2, 1, 1);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-2f, -1f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(-.5f, .5f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(1f, 2f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

    }


    /// <summary>
    /// Staggered delays bring in "RestBtn" at 1.5 s, then "Home", "Rate" and "Back" between 2.5 s
    /// and 4.5 s.
    /// </summary>
    public void BtnCall()
    {
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5, -3f, 0), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-2f, -0.6f, 0), 1).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-1f, -0.6f, 0), 1).SetDelay(3f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-3f, -0.6f, 0), 1).SetDelay(3.5f);
        if (!showAds)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
    }


    /// <summary>
    /// Undoes the ending: hides "RestBtn", restores the slime scale and both hand positions,
    /// empties the bar, zeroes count and re-enables tapping. It also clears the pieces under
    /// "JelSet".
    /// </summary>
    void ResetItems()
    {

        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -13f, 0), 0.1f);
        GameObject.Find("MBMix1").transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.InBack);
        GameObject.Find("Hand1").transform.localPosition = new Vector3(-2.15f, -1);
        GameObject.Find("Hand2").transform.localPosition = new Vector3(2.15f,  -1);
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, 0.1f);

        count = 0;
        isClickSpawn = true;

        for(int i=0; i< GameObject.Find("JelSet").transform.childCount; i++)
        {
            Destroy(GameObject.Find("JelSet").transform.GetChild(i).gameObject);
        }

    }

    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene11stick");

    }

    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene1");

    }
    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");

        // Opens a store listing URL built from this app's own identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
       
        SceneManager.LoadScene("SlimeSelection");

    }



}
