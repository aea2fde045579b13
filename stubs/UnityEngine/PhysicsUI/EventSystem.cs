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
        // pixels) holds the pointer, topmost (last in hierarchy order) first. A Graphic outside a
        // screen-space canvas (a root with a CanvasScaler) lies in the world, under the screen's UI:
        // its rect is scaled by its lossy scale and seen through the main camera.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var worldResults = new List<RaycastResult>();
            Camera camera = Camera.main;
            // FindObjectsOfType lists active objects in hierarchy order; walk it backwards.
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rect = g.rectTransform;
                if (!g.raycastTarget || !g.enabled || rect == null) continue;
                Vector2 centre = rect.position, half = rect.sizeDelta * 0.5f;
                Transform root = rect;
                while (root.parent != null) root = root.parent;
                bool world = root.GetComponent<CanvasScaler>() == null && camera != null;
                if (world)
                {
                    centre = camera.WorldToScreenPoint(rect.position);
                    half = (Vector2)camera.WorldToScreenPoint(rect.position + Vector3.Scale(rect.lossyScale, half)) - centre;
                }
                Vector2 d = eventData.position - centre;
                if (d.x >= -half.x && d.x <= half.x && d.y >= -half.y && d.y <= half.y)
                    (world ? worldResults : raycastResults).Add(new RaycastResult { gameObject = g.gameObject });
            }
            raycastResults.AddRange(worldResults);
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
