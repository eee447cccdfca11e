using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The stretch of SMScene10Stretch, on HandL1: the hand drags along x from where it starts out to
/// minX while HandR2 mirrors it, pulling the slime halves MBMix1 and MBMix3 wider with the stretch
/// sprites of the chosen colour. Each drag that reaches minX is one full stretch: it adds one to
/// countMaxPower and fills InnerBar. At maxPower the hands stop and BtnCall brings the result
/// buttons; SMScene10Stretch.ResetItems undoes that. A release lets the hands and the slime go back.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class DragBounds1 : MonoBehaviour
{
    public float minX = -4.5f;
    public int maxPower = 5;

    Vector3 startPos;
    Vector3 offset;
    bool isStretched;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void OnMouseDown()
    {
        isStretched = false;
        offset = transform.localPosition - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachLeft[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachRight[GameManager.Instance.ItemColorSelect - 1];
    }

    void OnMouseDrag()
    {
        float x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x + offset.x, minX, startPos.x);
        transform.localPosition = new Vector3(x, startPos.y, startPos.z);
        GameObject.Find("HandR2").transform.localPosition = new Vector3(-x, startPos.y, startPos.z);
        // The halves widen from their 0.5 scale to 1 as the hands go out.
        float width = 0.5f + 0.5f * (startPos.x - x) / (startPos.x - minX);
        foreach (string half in new[] { "MBMix1", "MBMix3" })
        {
            Transform t = GameObject.Find(half).transform;
            t.localScale = new Vector3(width, t.localScale.y, t.localScale.z);
        }

        if (x <= minX && !isStretched)
        {
            isStretched = true;
            GameManager.Instance.countMaxPower++;
            GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount((float)GameManager.Instance.countMaxPower / maxPower, 0.5f);
            if (GameManager.Instance.countMaxPower >= maxPower)
            {
                GetComponent<BoxCollider>().enabled = false;
                GameObject.Find("HandR2").GetComponent<BoxCollider>().enabled = false;
                enabled = false;
                FindObjectOfType<SMScene10Stretch>().BtnCall();
            }
        }
    }

    void OnMouseUp()
    {
        transform.DOLocalMove(startPos, 0.3f);
        GameObject.Find("HandR2").transform.DOLocalMove(new Vector3(-startPos.x, startPos.y, startPos.z), 0.3f);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseLeft[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().StrachBaseRight[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix1").transform.DOScale(0.5f, 0.3f);
        GameObject.Find("MBMix3").transform.DOScale(0.5f, 0.3f);
    }
}
