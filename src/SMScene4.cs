/*
 * Lets the player pick one of seven slime activities. Activities 1, 2, 6 and 7 open straight away,
 * while 3 to 5 need a PlayerPrefs "SlimeStage" flag that a watched rewarded video sets. Opening an
 * activity records it on GameManager, disables every button, keeps and enlarges the chosen one,
 * and shows the next button. NextClick then maps the recorded number to its scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SMScene4 : MonoBehaviour
{
    public GameObject[] Items;
    public AudioClip[] selectionSound;
    /// <summary>
    /// Remembers the last tapped item so the ad callback knows which stage key to write.
    /// </summary>
    private int selectedSlime;
    /// <summary>
    /// AdsIcon[0] to [2] belong to items 3, 4 and 5.
    /// </summary>
    public GameObject[] AdsIcon;
    // Start is called before the first frame update
    void Start()
    {
        AdsRemoveIcone();
        AdsHandler.Instance.RemoveBanner();
    }

    /// <summary>
    /// Re-enables every item button, undoing what UnlockActivity turns off.
    /// </summary>
    public void ActiveAllBtns() {
        for (int i = 0; i < Items.Length; i++) {
            Items[i].GetComponent<cs2dButton>().enabled = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SMScene2");
        }
    }
    void GameTypeSelection(int item) {

        selectedSlime = item;
        // A missing key reads as 0, so items 3 to 5 stay locked until an ad succeeds. Values
        // outside 1 to 7 do nothing, though selectedSlime is still recorded.
        switch (item) {
            case 1: UnlockActivity(item);
                break;
            case 2: UnlockActivity(item);
                break;
            case 3:         if (PlayerPrefs.GetInt("SlimeStage" + item) ==1)
            {
                UnlockActivity(item);
            }
            else
            {
                ShowResult();
            }
            break;
            case 4:         if (PlayerPrefs.GetInt("SlimeStage" + item) ==1)
            {
                UnlockActivity(item);
            }
            else
            {
                ShowResult();
            }
            break;
            case 5:         if (PlayerPrefs.GetInt("SlimeStage" + item) ==1)
            {
                UnlockActivity(item);
            }
            else
            {
                ShowResult();
            }
            break;
            case 6: UnlockActivity(item);
                break;
            case 7: UnlockActivity(item);
                break;
        }
    }
    void UnlockActivity(int item)
    {
        GameManager.Instance.ItemTypeSelection = item;
        // Indexed by item - 1, so selectionSound needs at least seven clips.
        GameObject.Find("Sfx").GetComponent<AudioSource>().clip = selectionSound[item - 1];
        GameObject.Find("Sfx").GetComponent<AudioSource>().Play();
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].GetComponent<cs2dButton>().enabled = false;
            // For item 3, Items[2] moves to the center at double scale and the other items are
            // deactivated. The chosen item's button is disabled too.
            if (i == (item - 1))
            {
                Debug.Log("find " + i);
                Items[(item - 1)].transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f, false).SetEase(Ease.OutBack);
                Items[(item - 1)].transform.DOScale(2f, 1f);
                GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(-2f, -2f), 1f, false).SetDelay(1f);
            }
            else
            {
                Items[i].SetActive(false);
            }
        }
        SoundManager.PlaySfx("wow");
        GameObject.Find("StarParticle").GetComponent<ParticleSystem>().Play();
        GameObject.Find("HeartBlastParticle").GetComponent<ParticleSystem>().Play();
    }
    void NextClick() {
        // An unknown number loads no scene, but the sound and banner removal below still run.
        if (GameManager.Instance.ItemTypeSelection == 1)
            SceneManager.LoadScene("SMScene5Poking");
        else if (GameManager.Instance.ItemTypeSelection == 2)
            SceneManager.LoadScene("SMScene6Jeggling");
        else if(GameManager.Instance.ItemTypeSelection == 3)
            SceneManager.LoadScene("SMScene7Racket");
        else if (GameManager.Instance.ItemTypeSelection == 4)
            SceneManager.LoadScene("SMScene8Squishing");
        else if (GameManager.Instance.ItemTypeSelection == 5)
            SceneManager.LoadScene("SMScene9pressing");
        else if (GameManager.Instance.ItemTypeSelection == 6)
            SceneManager.LoadScene("SMScene10Stratch");
        else if (GameManager.Instance.ItemTypeSelection == 7)
            SceneManager.LoadScene("SMScene11stick");
        SoundManager.PlaySfx("SlimePunch");
        AdsHandler.Instance.RemoveBanner();
    }

    public void ShowResult()
    {
        // On success the key is saved and the ad icon hidden, but the activity does not open; the
        // player must tap it again. On failure the callback only logs.
        AdsHandler.PlayUnityVideoAd(result =>
        {
            if (result == true)
            {
                Debug.Log("yes it show.");
                PlayerPrefs.SetInt("SlimeStage" + selectedSlime, 1);
                AdsRemoveIcone();
            }
            else
            {
                Debug.Log("no i not Ready Load Failed.");
            }
        });
    }
    void AdsRemoveIcone()
    {
        // Called at start and after each successful ad, so icons match the saved keys.
        if (PlayerPrefs.GetInt("SlimeStage3") == 1)
        {
            AdsIcon[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt("SlimeStage4") == 1)
        {
            AdsIcon[1].SetActive(false);
        }
        if (PlayerPrefs.GetInt("SlimeStage5") == 1)
        {
            AdsIcon[2].SetActive(false);
        }
    }

    public delegate void Callback<T>(T value);
}
