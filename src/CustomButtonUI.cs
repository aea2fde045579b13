/*
 * Recolors a set of extra graphics to follow a Button's interactable and pressed state, and raises
 * its own down, up and exit events. Sync copies the button's interactable flag every LateUpdate,
 * and the pointer handlers set the press flag that the next Sync reads. ExecuteInEditMode makes
 * the coloring run in the editor as well.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomButtonUI : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler 
{
	public Button targetButton;
	public GameObject highlight;
	public List<CustomGraphicInfo> graphics;

	public UnityEvent downEvent;
	public UnityEvent upEvent;
	public UnityEvent exitEvent;

	bool interactable = false;
	bool press = false;

	void Start () 
	{
		Sync();
	}
	
	void LateUpdate () 
	{
		Sync();	
	}

	void Sync()
	{
		if(targetButton == null)
		{
			return;
		}

		interactable = targetButton.interactable;

		UpdateGraphic();
	}

	void UpdateGraphic()
	{
		if(targetButton == null)
		{
			return;
		}

		if(highlight != null)
			highlight.SetActive(interactable);

		// Only the normal, pressed and disabled colors of each ColorBlock are used, and only while
		// the button uses color tint transitions; otherwise the graphics keep whatever color they
		// had.
		if(targetButton.transition == Selectable.Transition.ColorTint)
		{
			for(int i = 0, count = graphics.Count; i < count; i++)
			{
				if(graphics[i].targetGraphic != null)
				{
					if(!interactable)
					{
                        graphics[i].targetGraphic.color = graphics[i].colorBlock.disabledColor;
					}
					else
					{
						if(!press)
						{
							graphics[i].targetGraphic.color = graphics[i].colorBlock.normalColor;
						}
						else
						{
							graphics[i].targetGraphic.color = graphics[i].colorBlock.pressedColor;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The event fires before press changes, and the new color shows at the next LateUpdate.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if(downEvent != null)
		{
			downEvent.Invoke();
		}

		press = true;
	}
      
	public void OnPointerUp(PointerEventData evnetData)
	{
		if(upEvent != null)
		{
			upEvent.Invoke();
		}

		press = false;
	}

	/// <summary>
	/// Leaving the button counts as a release, so dragging off it restores the normal color.
	/// </summary>
	public void OnPointerExit (PointerEventData evnetData) 
	{
		if(exitEvent != null)
		{
			exitEvent.Invoke();
		}

		press = false;
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the inspector, linking a Button on
	/// the same object.
	/// </summary>
	void Reset()
	{
		targetButton = GetComponent<Button>();
	}
}

[System.Serializable]
public class CustomGraphicInfo
{
	public Graphic targetGraphic;
	public ColorBlock colorBlock;

	/// <summary>
	/// New entries start from Unity's default tint colors.
	/// </summary>
	public CustomGraphicInfo()
	{
		targetGraphic = null;
		colorBlock = ColorBlock.defaultColorBlock;
	}
}
