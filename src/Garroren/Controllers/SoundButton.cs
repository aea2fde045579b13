/*
 * Plays a named sound effect when this control is clicked. The effect is looked up through the
 * shared SoundController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Garroren.Controllers {

    [RequireComponent(typeof(Button))]
    public class SoundButton : MonoBehaviour, IPointerClickHandler {
        Selectable button;
        public string soundName = "Button";

        void Start() {
            button = GetComponent<Selectable>();
        }

        public void OnPointerClick(PointerEventData eventData) {
            // Click events still arrive on non-interactable controls, so this check keeps disabled
            // buttons silent. It is also false until Start has cached the component.
            if (button != null && button.interactable == true) {
                SoundController.Instance.PlaySFX(soundName);
            }
        }
    }
}
