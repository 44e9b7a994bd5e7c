// Stand-in for the engine's event system (UnityEngine.EventSystems: EventSystem, PointerEventData, pointer/drag handlers), written from the callers in src/.
namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
        static EventSystem active, fallback;
        // Works with or without an EventSystem object in the scene: the host says whether the pointer is over UI.
        public static EventSystem current { get => active ? active : (fallback ??= new EventSystem()); set => active = value; }
        public bool IsPointerOverGameObject(int pointerId = -1) => Host.pointerOverUI;
        void OnEnable() => active = this;
        void OnDisable() { if (active == this) active = null; }
    }

    public class BaseEventData {
        protected EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position;
        public GameObject pointerDrag, pointerEnter;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
