using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The LoadingCanvas shown before the next scene: it fades in, then fades out and removes itself.
/// </summary>
public class FadeScreen : MonoBehaviour
{
    public void FadeInLoadingScreen(float time)
    {
        GetComponent<Image>().DOFade(1f, time);
    }

    public void FadeOutLoadingScreen(float time)
    {
        GetComponent<Image>().DOFade(0f, time).OnComplete(() => Destroy(gameObject));
    }
}
