/*
 * Spins the object about its z axis at 50 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateInCircle : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        gameObject.transform.Rotate(Vector3.forward * Time.deltaTime * 50);
    }
}
