using UnityEngine;

/// <summary>
/// A 2D button on a collider: a press sends ActionDown and the release ActionUp to targetObject,
/// with value for the handlers that take one. Mouse events still reach a disabled button, so it
/// checks its own enabled and sends nothing while disabled.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class cs2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string ActionDown;
    public string ActionUp;
    public int value;

    void OnMouseDown()
    {
        Send(ActionDown);
    }

    void OnMouseUp()
    {
        Send(ActionUp);
    }

    void Send(string action)
    {
        if (enabled && !string.IsNullOrEmpty(action))
        {
            targetObject.SendMessage(action, value);
        }
    }
}
