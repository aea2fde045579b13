/*
 * Popup that plays the button sound at full volume whenever it opens or closes, and hands a given
 * address to Application.OpenURL.
 */
using UnityEngine.UI;
using UnityEngine;

public class CopyrightUI : PopupBase 
{
	public override void Hide()
	{
		if(buttonClip != null)
			SoundManager.Instance.PlaySound(buttonClip, 1f, true);

		base.Hide();
	}

	public override void Show()
	{
		if(buttonClip != null)
			SoundManager.Instance.PlaySound(buttonClip, 1f, true);

		base.Show();
	}

	public void OpenWeb(string url)
	{
		Application.OpenURL(url);
	}
}
