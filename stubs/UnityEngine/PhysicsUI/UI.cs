// Stand-in for Unity's engine: UI components (data only; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
    }

    // A click reaches the button among the object's other pointer-click handlers, in component order.
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// This stub clicks on any pointer button, since its event data carries no button; Unity's
        /// Button answers only the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && interactable && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, pressedColor, disabledColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            pressedColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 1f),
            disabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f),
        };
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    /// <summary>
    /// The layout group and fitter below are empty here: unlike Unity, they never arrange or resize
    /// anything.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : MonoBehaviour { }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour { }
}
