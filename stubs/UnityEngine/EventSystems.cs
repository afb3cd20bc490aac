// Stand-in for UnityEngine.EventSystems: the handler interfaces and the pointer data a host passes to them.
namespace UnityEngine.EventSystems;

public interface IEventSystemHandler
{
}

public interface IDragHandler : IEventSystemHandler
{
    void OnDrag(PointerEventData eventData);
}

public interface IScrollHandler : IEventSystemHandler
{
    void OnScroll(PointerEventData eventData);
}

public class PointerEventData
{
    public Vector2 delta { get; set; }
    public Vector2 scrollDelta { get; set; }
}
