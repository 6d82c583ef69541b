// Stand-in for NGUI's event camera, written from the game's calls (not from NGUI's code). It turns
// the start's taps and drags into the messages NGUI sends (OnClick, OnDragStart, OnDragEnd), and
// ignores them while it is disabled or the object is hidden.
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The object under the finger: where the last drag ended.
    /// </summary>
    public static GameObject hoveredObject;

    /// <summary>
    /// Told of every tap and drag that reaches an object.
    /// </summary>
    public static Action<GameObject> onPress;

    private static UICamera eventCamera;

    private void Awake()
    {
        eventCamera = this;
    }

    public static void Click(GameObject target)
    {
        if (Press(target))
        {
            target.SendMessage("OnClick");
        }
    }

    public static void Drag(GameObject from, GameObject to)
    {
        if (Press(from))
        {
            from.SendMessage("OnDragStart");
            hoveredObject = to;
            from.SendMessage("OnDragEnd");
        }
    }

    private static bool Press(GameObject target)
    {
        if (eventCamera == null || !eventCamera.enabled || !target.activeInHierarchy)
        {
            return false;
        }

        onPress?.Invoke(target);
        return true;
    }
}
