// Stand-in for the engine's event system types (UnityEngine.EventSystems): EventTrigger's pointer and selection handlers and the event data they receive.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData()
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData()
        {
        }

        // The pointer's movement since the last event.
        public Vector2 delta { get; set; }
    }

    // The handlers do nothing here; scripts override the ones they need.
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnDrop(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }
}
