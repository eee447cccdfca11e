/*
 * Loops a cream-pouring animation: the hand moves to its target and tilts, cream particles play
 * and the bowl layer grows, then the hand returns and the layer shrinks, repeating about every 5.8
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Activity2 : MonoBehaviour
{
    public GameObject Hand;
    public Vector2 HandPosition;

    public GameObject CreamParticle;
    public GameObject CreamBowlLayer;

    Vector2 StartPosition;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        StartPosition = gameObject.transform.localPosition;
        Hand.transform.DOLocalMove(HandPosition , 1f);
        Hand.transform.DOLocalRotate(new Vector3(0, 0, -15), 1f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(1);
        CreamParticle.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.3f); 
        CreamBowlLayer.transform.DOScale(1f, 1f);
        yield return new WaitForSeconds(1.5f);
        Hand.transform.DOLocalMove(StartPosition, 1f);
        // The tilt is added to the current rotation, so this +15 cancels the earlier -15 each
        // cycle.
        Hand.transform.DOLocalRotate(new Vector3 (0, 0, 15), 1f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(1);
        CreamBowlLayer.transform.DOScale(0f, 1f);
        yield return new WaitForSeconds(2);
        StartCoroutine(Start());
    }
}
