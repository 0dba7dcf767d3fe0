/*
 * Turns Unity UI pointer, selection and drag events into plain delegate calls. Code gets the
 * component through Get and assigns the public delegates it needs. Each overridden EventTrigger
 * handler then invokes its matching delegate with this component's own GameObject, and skips any
 * delegate left null. Only drag also passes the pointer's movement since the previous update.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public VectorDelegate onDrag;
    public VoidDelegate onDrop;
    public VoidDelegate onBeginDrag;
    /// <summary>
    /// Returns the listener already on the object or adds one, so repeated calls share a single
    /// component and its delegates; assigning a delegate with = replaces any handler set earlier.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    //点击事件
    override public void OnPointerClick(PointerEventData eventData)
    {
        // None of the overrides call the base method, so entries configured in the EventTrigger's
        // own trigger list for these events do not run.
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    //按下事件
    override public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    //光标进入事件
    override public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    //光标退出事件
    override public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(gameObject);
        }
    }

    //松开事件
    override public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }

    //选中事件
    override public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
        {
            onSelect(gameObject);
        }
    }

    //更新选择事件
    override public void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null)
        {
            onUpdateSelect(gameObject);
        }
    }

    //拖拽事件
    override public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            // Drag forwards eventData.delta, the pointer movement since the previous update,
            // alongside the object.
            onDrag(gameObject, eventData.delta);
        }
    }

    //拖放事件
    override public void OnDrop(PointerEventData eventData)
    {
        if (onDrop != null)
        {
            onDrop(gameObject);
        }
    }

    //开始拖拽事件
    override public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag(gameObject);
        }
    }
}
