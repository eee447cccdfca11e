/*
 * Drives a scene with a horizontally sliding "Container" and a selection step. LeftClick and
 * RightClick step moveCount between 0 and 3 and tween the container to x = -15 × moveCount. isMove
 * blocks further steps until the tween finishes. Selection stores the chosen shape and plays
 * feedback, then LoadNextScene runs a timed loading sequence into "SMScene3".
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;

public class SMScene2 : MonoBehaviour
{
    public AudioClip[] selectionSound;
    /// <summary>
    /// Page index, 0 to 3; page n sits at container x = -15n.
    /// </summary>
    int moveCount;
    /// <summary>
    /// True while a slide tween runs; the OnComplete callbacks reset it so overlapping tweens can't
    /// drift the container.
    /// </summary>
    bool isMove;

    private void Start()
    {
		AdsHandler.Instance.LoadIntestitialApplovin ();
        AdsHandler.Instance.ShowChartboost();

    }

    void Update()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SMScene1");
        }


    }



    void LeftClick()
    {
        if (!isMove)
        {
            // At page 0 nothing moves and the lock stays open.
            if (moveCount > 0)
            {
                moveCount--;
                isMove = true;

                if (moveCount == 0)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(0, 1).OnComplete(() => { isMove = false; });
                }
                else if (moveCount == 1)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(-15, 1).OnComplete(() => { isMove = false; });
                }
                else if (moveCount == 2)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(-30, 1).OnComplete(() => { isMove = false; });
                }
                else
                {
                    isMove = false;
                }
            }
            else
            {
                isMove = false;
            }
            Debug.Log("Right " + moveCount);
        }

    }

    void RightClick()
    {
        if (!isMove)
        {
            // Page 3 (x = -45) is the last one, so further right steps are ignored.
            if (moveCount < 3)
            {
                moveCount++;
                isMove = true;

                if (moveCount == 1)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(-15, 1).OnComplete(() => { isMove = false; });
                }
                else if (moveCount == 2)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(-30, 1).OnComplete(() => { isMove = false; });
                }
                else if (moveCount == 3)
                {
                    GameObject.Find("Container").transform.DOLocalMoveX(-45, 1).OnComplete(() => { isMove = false; });
                }
            }
            else
            {
                isMove = false;
            }
            Debug.Log("Left " + moveCount + " " + isMove);
        }

    }

    /// <summary>
    /// num is 1-based: it is stored as-is and selects selectionSound[num - 1].
    /// </summary>
    void Selection(int num)
    {
        GameManager.Instance.ItemShapeSelect = num;
        GameObject.Find("Charge_01").GetComponent<ParticleSystem>().Play();

        GameObject.Find("Sfx").GetComponent<AudioSource>().clip = selectionSound[num-1];
        GameObject.Find("Sfx").GetComponent<AudioSource>().Play();

        StartCoroutine (LoadNextScene());
    }

    /// <summary>
    /// Total 2.7 s: arrows hidden at 0.2 s, loading fade-in at 1.2 s, ad request at 1.3 s, fade-out
    /// starts at 1.7 s, and scene load at 2.7 s, partway through the fade.
    /// </summary>
    IEnumerator LoadNextScene(){

        yield return new WaitForSeconds (0.2f);

        GameObject.Find("Left").SetActive(false);
        GameObject.Find("Right").SetActive(false);

        yield return new WaitForSeconds (1f);

        GameObject loading = (GameObject)Instantiate(Resources.Load("LoadingCanvas") as GameObject);
        loading.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);

        yield return new WaitForSeconds (0.1f);


        AdsHandler.Instance.ShowIntestitialAdmob ();

        yield return new WaitForSeconds (0.4f);

        loading.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);

        yield return new WaitForSeconds (1f);

        SceneManager.LoadScene("SMScene3");

    }

}
