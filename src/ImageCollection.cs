/*
 * Holds sprite arrays filled in the Inspector and exposes one scene copy through Instance. The
 * first time Instance is read it searches the scene for the component, then caches the result in
 * the public static field.
 */
using UnityEngine;


public class ImageCollection : MonoBehaviour
{
    public static ImageCollection instance = null;
    public static ImageCollection Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ImageCollection>();
            }
            return instance;
        }
    }
    public Sprite[] BaseImage;
    public Sprite[] BreakImage;
    public Sprite[] ScreenSlipImage;
    public Sprite[] StretchImage;
    public Sprite[] SplashImage;

    public Sprite[] StrachBaseLeft;
    public Sprite[] StrachBaseRight;
    public Sprite[] StrachLeft;
    public Sprite[] StrachRight;
}
