/*
 * Drop waits one second, then eases the object down to local Y -7 over a random 0.4 to 2 seconds.
 * When that ends, the object's sprite is hidden and the object returns to the world position
 * recorded in Start.
 */
using UnityEngine;
using DG.Tweening;

public class FallingScreen : MonoBehaviour
{

    public float time;
    public Vector3 StartPos;
    // Start is called before the first frame update
    private void Start()
    {
        StartPos = gameObject.transform.position;
    }
    public void Drop()
    {
        time = Random.Range(0.4f,2f);
     gameObject.transform.DOLocalMoveY(-7,time,false).SetEase(Ease.InSine).SetDelay(1f).OnComplete(ResetHit);

    }
    private void ResetHit()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.transform.position = StartPos;

    }
}
