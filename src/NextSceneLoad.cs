/*
 * Plays a click sound, then one second later loads a scene by name, by build index, or at the
 * build index after the active scene, as chosen by myScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextSceneLoad : MonoBehaviour
{
    public enum SceneType { ByName, BySceneNumber, nextScene }
    public SceneType myScene;
    [Header("NextScene")]
    public string mySceneName;
    public int SceneNumber;
    public void NextScene()
    {
        // The delay runs in a coroutine, so NextScene returns at once.
        StartCoroutine(SceneLoad());
    }
    IEnumerator SceneLoad()
    {
        SoundManager.PlaySfx("ClickBtn");
        yield return new WaitForSeconds(1f);
        switch (myScene)
        {
            case SceneType.ByName:

                // With an empty name nothing is loaded.
                if (!mySceneName.Equals(string.Empty))
                {
                    SceneManager.LoadScene(mySceneName);
                }
                break;
            case SceneType.BySceneNumber:

                SceneManager.LoadScene(SceneNumber);
                break;
            case SceneType.nextScene:
                // An active scene at build index 3 loads index 4.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                break;
        }
    }
}
