/*
 * Runs the poking step of the slime activity: a bowl animation hands the slime over to a poke
 * target, touches on that target leave coloured dents and fill a progress bar, and the 51st poke
 * bursts the slime into pieces. Start picks the slime sprites for the colour stored in
 * GameManager. The chain BowlClick, DOExtractFromBowl and BarActive is driven by tween completion
 * callbacks and ends by setting isClickSpawn. Update only handles touches while that flag is set,
 * counting pokes in count. Blast, Rest and BtnCall handle the burst, the restart and the
 * end-of-round buttons, which are slid in by tweens.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SMScene5Poking : MonoBehaviour
{

    [Space(10)]
    public Sprite[] BowlColorLayer;
    /// <summary>
    /// Indexed with ItemColorSelect - 1 wherever used, so each sprite array here needs one entry
    /// per selectable colour, in the same order.
    /// </summary>
    public Sprite[] ColorSpriteClick;
    public Sprite[] FrontColorSpriteClick;
    public GameObject clickIns;
    public Sprite[] SlimeBigLayer;
    public Sprite[] SlimeBreak;
    public GameObject Bar;

    private GameObject containInstance;
    /// <summary>
    /// Gates touch handling in Update. It is set by BarActive and Rest, and cleared when the burst
    /// happens.
    /// </summary>
    bool isClickSpawn;
    /// <summary>
    /// Number of successful pokes this round, from 0 to 50. It drives the bar fill and the stars,
    /// and is reset by Rest.
    /// </summary>
    int count;
    public GameObject ins;
    private GameObject genInstance;
    /// <summary>
    /// Toggled by BtnCall so that the full-screen ad is requested on every other call only.
    /// </summary>
    bool showAds;
    // Start is called before the first frame update
    void Start()
    {
        // ItemColorSelect is treated as 1-based, so a value of 0 would index -1 and throw.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        Bar.SetActive(false);

        showAds = false;
        AdsHandler.Instance.RemoveBanner();
        // Any existing banner is removed first, then ShowBanner is called with false.
        AdsHandler.Instance.ShowBanner(false);
    }

    // Update is called once per frame
    void Update()
    {

        // Input.touches is walked in full, so several fingers landing in one frame each count as a
        // separate poke.
        if (isClickSpawn == true && Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {

                Ray ray = Camera.main.ScreenPointToRay(touch.position);

                RaycastHit hit;

                // The touch is converted to a world point for placing the dent, and z is zeroed so
                // the sprite sits on the 2D plane whatever depth the camera conversion returns.
                Vector3 v = Camera.main.ScreenToWorldPoint(touch.position);

                v.z = 0;

                // The hit test uses 3D physics with a maximum distance of 100. The Box objects
                // therefore need 3D colliders, and a touch that hits nothing is ignored in every
                // phase.
                if (Physics.Raycast(ray, out hit, 100))
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            {
                                // While fewer than 50 pokes have been made, a touch makes a dent.
                                // Once count has reached 50, the next touch that hits any collider
                                // takes the else branch and bursts the slime.
                                if (count < 50)
                                {
                                    // Box1 to Box3 use ColorSpriteClick and Box4 uses
                                    // FrontColorSpriteClick. Any other collider name makes no dent
                                    // and leaves count unchanged, but the bar tween and a sound
                                    // below still run.
                                    if (hit.collider.name == "Box1" || hit.collider.name == "Box2" || hit.collider.name == "Box3")
                                    {
                                        containInstance = Instantiate(clickIns, v, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                        containInstance.GetComponent<SpriteRenderer>().sprite = ColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                        containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);


                                        // The hand moves to the touch point over 0.5 s. A second
                                        // tween, delayed by 0.7 s, sends it back to (2, 2, 0) over
                                        // 0.3 s, so the return starts after the first move ends.
                                        GameObject.Find("HandPress").transform.DOLocalMove(v, 0.5f).OnComplete(JellyMove);
                                        GameObject.Find("HandPress").transform.DOLocalMove(new Vector3(2f, 2, 0), 0.3f).SetDelay(0.7f).OnComplete(JellyOff);

                                        // The dent starts at zero scale and grows to 0.5 over 0.5
                                        // s.
                                        containInstance.transform.localScale = Vector3.zero;
                                        containInstance.transform.DOScale(0.5f, 0.5f);
                                        count++;
                                        StarShow();

                                    }

                                    else if (hit.collider.name == "Box4")
                                    {
                                        containInstance = Instantiate(clickIns, v, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                        containInstance.GetComponent<SpriteRenderer>().sprite = FrontColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                        containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);

                                        GameObject.Find("HandPress").transform.DOLocalMove(v, 0.5f).OnComplete(JellyOff);
                                        GameObject.Find("HandPress").transform.DOLocalMove(new Vector3(2f, 2, 0), 0.3f).SetDelay(0.7f).OnComplete(JellyOff);

                                        containInstance.transform.localScale = Vector3.zero;
                                        containInstance.transform.DOScale(0.5f, 0.5f);

                                        count++;
                                        StarShow();

                                    }

                                    // The fill is count out of 50, using float division. For
                                    // example, 15 pokes give 15 / 50f = 0.3, and 50 pokes fill it
                                    // to 1.
                                    GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(count / 50f, 0.5f);

                                    #region SoundPoke
                                    // The integer Random.Range excludes its upper bound, so this
                                    // picks one of the four sounds, 1 to 4.
                                    switch (Random.Range(1, 5))
                                    {
                                        case 1:
                                            GameObject.Find("SlimePunch").GetComponent<AudioSource>().Play();
                                            break;
                                        case 2:
                                            GameObject.Find("pok1").GetComponent<AudioSource>().Play();
                                            break;
                                        case 3:
                                            GameObject.Find("pok2").GetComponent<AudioSource>().Play();
                                            break;
                                        case 4:
                                            GameObject.Find("pok3").GetComponent<AudioSource>().Play();
                                            break;

                                    }
                                    #endregion
                                }

                                else
                                {
                                    // Clearing the flag stops further pokes until Rest sets it
                                    // again. Running tweens on MBMix3 are paused before it shrinks
                                    // to nothing with a back ease.
                                    isClickSpawn = false;

                                    GameObject.Find("MBMix3").transform.DOPause();
                                    GameObject.Find("MBMix3").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
                                    // Destroy is deferred to the end of the frame, so childCount
                                    // stays the same while this loop runs and each dent is
                                    // reached.
                                    for (int i = 0; i < GameObject.Find("JelClickSet").transform.childCount; i++)
                                    {
                                        Destroy(GameObject.Find("JelClickSet").transform.GetChild(i).gameObject);
                                    }
                                    // RestBtn slides in after a 1.5 s delay, once the burst pieces
                                    // have had time to fly out.
                                    GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-5.5f, -3, 0), 0.1f).SetDelay(1.5f);
                                    GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(-11.5f, -1.8f, 0), 1f).SetDelay(0.1f);
                                    Blast();
                                    SoundManager.PlaySfx("SlimeBreak");
                                    Bar.SetActive(false);

                                }
                                break;

                            }
                        // On release, MBMix3 gives a short scale shake, but only if the release
                        // point also hits a collider.
                        case TouchPhase.Ended:
                            {
                                GameObject.Find("MBMix3").transform.DOShakeScale(0.3f, 0.1f, 1, 1f);
                                break;

                            }
                        default:
                            break;
                    }

                }
            }
        }

        // GetKey is true on every frame the key is held, not only on the frame it is pressed.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SlimeSelection");
        }
    }

    /// <summary>
    /// Called only after count is incremented. The exact checks at 15, 33 and 50 light each star
    /// once per round, and each star plays the chime.
    /// </summary>
    private void StarShow()
    {
        if (count == 15)
        {
            GameObject.Find("StarF1").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }

        if (count == 33)
        {
            GameObject.Find("StarF2").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }

        if (count == 50)
        {
            GameObject.Find("StarF3").GetComponent<Image>().enabled = true;
            GameObject.Find("chime").GetComponent<AudioSource>().Play();
        }
    }

    private void JellyOff()
    {

    }

    private void JellyMove()
    {

    }

    /// <summary>
    /// The bowl moves, tilts by -65 degrees about its local axis and shrinks at the same time. The
    /// scale tween's completion starts the extraction, and disabling the bowl's cs2dButton keeps it
    /// from being triggered a second time.
    /// </summary>
    private void BowlClick()
    {
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-2, 2, 0), 1f);
        GameObject.Find("Bowl").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("Bowl").transform.DOScale(0.7f, 1f).OnComplete(DOExtractFromBowl);
        GameObject.Find("Bowl").GetComponent<cs2dButton>().enabled = false;
        GameObject.Find("HandHint").transform.DOLocalMove(new Vector3(-2f, -12f, 0), 1f);
    }


    /// <summary>
    /// MBMix2 is reparented under Center so that the local jump to (0, 0, 0) lands it there. Its
    /// sortingOrder of 23 draws it in front during the flight, and its +65 degree rotation undoes
    /// the bowl's tilt.
    /// </summary>
    private void DOExtractFromBowl()
    {

        GameObject.Find("MBMix2").transform.SetParent(GameObject.Find("Center").transform);
        GameObject.Find("MBMix2").transform.DOLocalJump(new Vector3(0f, 0f, 0f), 3f, 1, 1f);
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 23;
        GameObject.Find("MBMix2").transform.DORotate(new Vector3(0, 0, 65), 0.8f, RotateMode.LocalAxisAdd);
        GameObject.Find("MBMix2").transform.DOScale(1.8f, 1f);
        // BarActive runs when this 1 s move finishes, which is 2 s after the extraction starts
        // because of the 1 s delay. Poking only becomes possible from then on.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-12f, 2, 0), 1f).SetDelay(1f).OnComplete(BarActive);
        // JelClickSet becomes a child of MBMix3, so the dents placed later follow MBMix3's
        // transform.
        GameObject.Find("JelClickSet").transform.SetParent(GameObject.Find("MBMix3").transform);
        GameObject.Find("JelClickSet").transform.DOScale(1f, 0.2f);
    }

    /// <summary>
    /// MBMix3 is set to the same 1.8 scale that MBMix2 tweened to, and MBMix2 is then hidden, so
    /// the visible slime is replaced by the poke target.
    /// </summary>
    public void BarActive()
    {
        Bar.SetActive(true);
        isClickSpawn = true;
        GameObject.Find("MBMix3").transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        GameObject.Find("MBMix2").SetActive(false);



        GameObject.Find("SlimeMixing").GetComponent<AudioSource>().Stop();

        GameObject.Find("JelClickSet").transform.DOScale(1f, 0.2f);

    }

    /// <summary>
    /// JelSet is moved to MBMix3's position first, so that the five pieces created at local zero
    /// start from the slime's centre. Each piece jumps into its own horizontal band, from about -3
    /// to 3, so they spread left to right.
    /// </summary>
    private void Blast()
    {
        GameObject.Find("JelSet").transform.position = GameObject.Find("MBMix3").transform.position;

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect-1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-3f, -1.5f), Random.Range(-1f, 1f)), 2f, 1, 1f);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect-1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-2f, -1f), Random.Range(-1f, 2f)), 2f, 1, 1f);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect-1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-1f, 2f)), 2f, 1, 1f);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect-1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(1f, 2f), Random.Range(-1f, 2f)), 2f, 1, 1f);

        genInstance = Instantiate(ins, Vector2.zero, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBreak[GameManager.Instance.ItemColorSelect-1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(2f, 3f), Random.Range(-1f, 2f)), 2f, 1, 1f);

    }

    /// <summary>
    /// Restores the state that the burst changed: it zeroes count, re-enables poking and the bar,
    /// and regrows MBMix3 to 1.8. It also calls BtnCall, so each restart can count toward the
    /// alternating ad.
    /// </summary>
    private void Rest()
    {
        isClickSpawn = true;
        count = 0;
        Bar.SetActive(true);
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0f, 0.1f);
        GameObject.Find("MBMix3").transform.DOScale(1.8f, 0.5f).SetEase(Ease.OutBack);
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-12f, -2, 0), 0.1f);
        BtnCall();
        SoundManager.PlaySfx("SlimePunch");
        GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(1.75f, 1f, 0), 1f).SetDelay(0.1f);
        // Same deferred-Destroy pattern as above, this time clearing the burst pieces under
        // JelSet.
        for (int i = 0; i < GameObject.Find("JelSet").transform.childCount; i++)
        {
            Destroy(GameObject.Find("JelSet").transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Tints both background sprites darker for 4 s, then sets them back to plain white rather than
    /// to their earlier colours.
    /// </summary>
    public IEnumerator GlowBtn()
    {
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1);
        yield return new WaitForSeconds(4);
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
    }

    private void BtnCall()
    {
        // The four buttons slide in one after another, with delays from 2.5 to 3.5 s. Back and
        // Forward share a delay, so they arrive together.
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-3f, -0.6f, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-2f, -0.6f, 0), 1f).SetDelay(3f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-4f, -0.6f, 0), 1f).SetDelay(3.5f);
        GameObject.Find("Forward").transform.DOLocalMove(new Vector3(-1f, -0.6f, 0), 1f).SetDelay(3.5f);



        // Starting from false, as set in Start, the first call shows an ad and sets the flag. The
        // second call only clears it, the third shows an ad again, and so on.
        if (showAds == false)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
        else
        {
            showAds = false;
        }
    }

    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Loads by build index 0, whereas the other handlers load scenes by name.
        SceneManager.LoadScene(0);
    }

    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        // The store page address is built from this app's own Application.identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SMScene6Jeggling");
    }

    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        SceneManager.LoadScene("SlimeSelection");
    }

}
