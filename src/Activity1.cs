/*
 * Runs an endless pouring loop. Powder slides to PowderPosition and tilts 45 degrees, then its
 * particle system plays and the bowl layer grows to full scale. Powder then moves back and
 * untilts, the layer shrinks to zero, and the sequence starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Activity1 : MonoBehaviour
{
    public GameObject Powder;
    public Vector2 PowderPosition;
    public GameObject PowderParticle;
    public GameObject PowderBowlLayer;

    Vector2 StartPosition;    

    private IEnumerator Start()
    {
        StartPosition = this.gameObject.transform.localPosition;
        
        Powder.transform.DOLocalMove(PowderPosition, 1);
        // The LocalAxisAdd rotations of +45 here and -45 below cancel out, so every cycle ends at
        // the angle it started from.
        Powder.transform.DOLocalRotate(new Vector3(0, 0, 45), 1f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(1f);
        PowderParticle.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.3f);        
        PowderBowlLayer.transform.DOScale(1f, 1f);
        yield return new WaitForSeconds(1.5f);
        Powder.transform.DOLocalMove(StartPosition, 1);
        Powder.transform.DOLocalRotate(new Vector3(0, 0, -45), 1f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(1f);
        PowderBowlLayer.transform.DOScale(0f, 1f);
        yield return new WaitForSeconds(2f);
        // Each pass waits 1 + 0.3 + 1.5 + 1 + 2 = 5.8 seconds and then starts a fresh run of this
        // same coroutine.
        StartCoroutine(Start());
    }
}
