/*
 * Plays a timed splash animation and then loads a scene chosen by the ad consent state. Start
 * launches a master coroutine that starts several child coroutines one after another: bobbing
 * objects, the girl sliding in, thinking clouds, name letters, loading dots, and finally the items
 * inside cloud "C (3)". That last coroutine ends the splash by loading MainMenuNumber when consent
 * was set and CallScene otherwise. Each sound plays through a new AudioSource that is removed two
 * seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{
    public GameObject[] nameLetters;
    public GameObject girlParent;

    public GameObject[] loadingDots;

    public GameObject[] khalaiMaklooq;

    public AudioClip[] soundsEffects;

    [SerializeField] private int CallScene, MainMenuNumber;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Co_StartMinoniaSplashAnimations());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator Co_StartMinoniaSplashAnimations()
    {
        StartCoroutine(Co_StartKhalaiMukhlooqAnim());
        // soundsEffects needs at least six entries, because index 1 is used here and
        // Random.Range(2, 6) later picks index 2 to 5.
        PlaySound(soundsEffects[1]);
        ShortcutExtensions.DOLocalMoveX(girlParent.transform, -1.55f, 0.5f, false);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(Co_StartThinkingCloudAnim());
        StartCoroutine(Co_StartNameAnim());
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(Co_StartLoadingDotsAnim());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Co_StartThinkingCloudThingsAnim());
        // No step follows this wait, so the scene change happens in
        // Co_StartThinkingCloudThingsAnim and not here.
        yield return new WaitForSeconds(4.5f);
    }

    private IEnumerator Co_StartNameAnim()
    {
        for (int i = 0; i < nameLetters.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);
            nameLetters[i].transform.DOLocalMoveY(0, 0.2f);
            // Each letter rises to Y 0, squashes to 0.8 height at 0.2 seconds and returns to full
            // height at 0.4 seconds. Letters start 0.2 seconds apart.
            nameLetters[i].transform.DOScaleY(0.8f, 0.2f).SetDelay(0.2f);
            nameLetters[i].transform.DOScaleY(1f, 0.2f).SetDelay(0.4f);
        }
    }
    
    private IEnumerator Co_StartThinkingCloudAnim()
    {
        // The "ThinkingClouds" child is looked up by name and its child count is read again on
        // every pass. Clouds pop in 0.5 seconds apart.
        for (int i = 0; i < girlParent.transform.Find("ThinkingClouds").transform.childCount; i++)
        {
            yield return new WaitForSeconds(0.5f);
            girlParent.transform.Find("ThinkingClouds").GetChild(i).DOScale(1, 1).SetEase(Ease.InOutBack);
        }        
    }

    private IEnumerator Co_StartLoadingDotsAnim()
    {
        for (int i = 0; i < loadingDots.Length; i++)
        {
            yield return new WaitForSeconds(0.5f);
            // A loop count of -1 makes each dot pulse forever in yoyo. Dots start 0.5 seconds
            // apart.
            loadingDots[i].transform.DOScale(1, 1).SetEase(Ease.InOutBack).SetLoops(-1,LoopType.Yoyo);
        }
    }

    private IEnumerator Co_StartKhalaiMukhlooqAnim()
    {
        for (int i = 0; i < khalaiMaklooq.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);
            // SetRelative turns the 0.2 into an offset from the current Y, so each object bobs 0.2
            // up and back down forever.
            khalaiMaklooq[i].transform.DOLocalMoveY(0.2f, 1).SetLoops(-1, LoopType.Yoyo).SetRelative();
        }
    }

    private IEnumerator Co_StartThinkingCloudThingsAnim()
    {
        for (int i = 0; i < girlParent.transform.Find("ThinkingClouds").transform.Find("C (3)").transform.childCount; i++)
        {
            yield return new WaitForSeconds(0.5f);
            PlaySound(soundsEffects[UnityEngine.Random.Range(2, 6)]);
            girlParent.transform.Find("ThinkingClouds").transform.Find("C (3)").transform.GetChild(i).DOScale(1, 1).SetEase(Ease.InOutBack);
            girlParent.transform.Find("ThinkingClouds").transform.Find("C (3)").transform.GetChild(i).DOLocalRotate(new Vector3(0, 0, 180), 0.5f, RotateMode.LocalAxisAdd);
            // The second 180 degree turn starts when the first one ends, which gives each item a
            // full spin over one second.
            girlParent.transform.Find("ThinkingClouds").transform.Find("C (3)").transform.GetChild(i).DOLocalRotate(new Vector3(0, 0, 180), 0.5f, RotateMode.LocalAxisAdd).SetDelay(0.5f);
        }

        // This coroutine starts about 1.1 seconds after Start, so the scene loads after about 1.1
        // + 0.5 × itemCount + 2.5 seconds.
        yield return new WaitForSeconds(2.5f);
        Debug.Log("Done");
        if(Advertisements.Instance.UserConsentWasSet())
        {
            SceneManager.LoadScene(MainMenuNumber);
        }
        else
        {
            SceneManager.LoadScene(CallScene);
        }
    }

    private void PlaySound(AudioClip audioClip)
    {
        // A new AudioSource on each call lets overlapping sounds play together. A clip longer than
        // two seconds is cut off when Co_DelAudioSource destroys its source.
        AudioSource audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.Play();
        StartCoroutine(Co_DelAudioSource(audioSource));
    }

    IEnumerator Co_DelAudioSource(AudioSource audioSource)
    {
        yield return new WaitForSeconds(2f);
        Destroy(audioSource);
    }
}
