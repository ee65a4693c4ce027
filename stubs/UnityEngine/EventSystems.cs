// Stand-in for the Unity engine's event-system interfaces (UnityEngine.EventSystems): not the engine itself.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
