// Stand-in for the Standard Assets Bloom image effect: it holds its threshold; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomThreshold = 0.5f;
    }
}
