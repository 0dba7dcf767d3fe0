/*
 * Turns drags on TouchArea into at most one swipe callback per release. Start hooks the three
 * listener events. A drag adds each event's delta into dragDelta, and the pointer release
 * classifies the total. Until SetDragEndCallback is called, swipes are dropped.
 */
using System;
using UnityEngine;

/// <summary>
/// Reads drags on a full-screen touch area; a drag longer than the threshold is a swipe in the
/// direction of its larger axis.
/// </summary>
public class InputManager : Singleton<InputManager>
{
    public GameObject TouchArea;
    public float DragThreshold = 50; //屏幕像素

    private Action<DragDirectionEnum> dragEndCallback;
    private Vector2 dragDelta;
    private bool isDragging;

    void Start()
    {
        EventTriggerListener listener = EventTriggerListener.Get(TouchArea);
        listener.onBeginDrag = OnBeginDrag;
        listener.onDrag = OnDrag;
        listener.onUp = OnPointerUp;
    }

    public void SetDragEndCallback(Action<DragDirectionEnum> callback)
    {
        dragEndCallback = callback;
    }

    private void OnBeginDrag(GameObject go)
    {
        isDragging = true;
        dragDelta = Vector2.zero;
    }

    private void OnDrag(GameObject go, Vector2 delta)
    {
        dragDelta += delta;
    }

    private void OnPointerUp(GameObject go)
    {
        // A release with no drag before it does nothing. Clearing the flag stops a second release
        // from firing again.
        if (!isDragging) return;
        isDragging = false;

        // The threshold applies to the summed length: a (30, 40) drag has magnitude 50 and passes
        // the default of 50.
        if (dragDelta.magnitude < DragThreshold || dragEndCallback == null) return;

        // Ties go vertical: a (60, 60) drag gives Up.
        if (Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y))
        {
            dragEndCallback(dragDelta.x > 0 ? DragDirectionEnum.Right : DragDirectionEnum.Left);
        }
        else
        {
            dragEndCallback(dragDelta.y > 0 ? DragDirectionEnum.Up : DragDirectionEnum.Down);
        }
    }
}
