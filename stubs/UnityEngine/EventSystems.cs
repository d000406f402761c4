// Stand-in for the Unity engine's EventSystems pointer interfaces (fed by Physics2D.Step).
namespace UnityEngine.EventSystems {
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData {
    }
}
