// Stand-in for the _2dxFX_Jelly sprite shader effect: it holds its wobble settings; nothing is drawn.
using UnityEngine;

public class _2dxFX_Jelly : MonoBehaviour
{
    public float Speed = 1;
    public float Heat = 1;
}
