/*
 * Makes the Bloom effect on the same object pulse, moving bloomThreshold between about 0.4 and 0.7
 * while the effect is enabled.
 */
using UnityEngine;

public class ValueLoops : MonoBehaviour
{
    /// <summary>
    /// Working copy of the threshold, seeded from Bloom in Start and written back every frame.
    /// </summary>
    float trash;

    /// <summary>
    /// True while the threshold is falling; it starts false, so the value first rises from its
    /// starting point.
    /// </summary>
    bool maxValue;
  
    // Start is called before the first frame update
    void Start()
    {
        trash = gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().bloomThreshold;


    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled)
        {
            if (maxValue)
            {
                // Steps are 0.02 per frame with no time scaling, so pulse speed follows frame
                // rate; from about 0.72 it takes 17 frames to drop below 0.4.
                trash -= 0.02f;
                gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().bloomThreshold = trash;

                if (trash < 0.4f)
                {
                    maxValue = false;
                }
                Debug.Log("yes it is down");
            }
            else
            {
                trash += 0.02f;
                gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().bloomThreshold = trash;
                if (trash > 0.7f)
                {
                    maxValue = true;
                    Debug.Log("yes it is up");

                }
            }
        }
    }
}
