// Stand-in for Unity's engine: the event system (UI raycasts, pointer data, pointer handlers).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
        void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
        void OnDestroy() { if (ReferenceEquals(current, this)) current = null; }

        // Active, enabled raycast-target Graphics whose rect (position ± sizeDelta/2, in screen
        // pixels) holds the pointer, topmost (last in hierarchy order) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // FindObjectsOfType lists active objects in hierarchy order; walk it backwards.
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rect = g.rectTransform;
                if (!g.raycastTarget || !g.enabled || rect == null) continue;
                Vector2 d = eventData.position - (Vector2)rect.position;
                Vector2 half = rect.sizeDelta * 0.5f;
                if (d.x >= -half.x && d.x <= half.x && d.y >= -half.y && d.y <= half.y)
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
