/*
 * Popup promoting another app. On open it picks the store badge for the running platform and hides
 * the named banner ad, and on close it shows that banner again. OpenURL sends the player to a
 * store page and then closes the popup, which restores the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossUI : PopupBase 
{
	#region DEFINE_PUBLIC_VALUES
	[Header("Banner Setting")] 
	public Image platform;
	public Sprite android;
	public Sprite iOS;

	[Header("URL Setting")] 
	public string androidPackage;
	public string appleID;
	public string oneLink;

	[Header("Admob Setting")] 
	public string admobBanner;
	#endregion

	public override void Show()
	{
		if(platform != null)
		{
			// Every platform other than iPhone, the editor included, gets the Android sprite.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				platform.sprite = iOS;
			}
			else
			{
				platform.sprite = android;
			}
		}

		AdmobUnit banner = CustomAdmob.Instance.GetBannerUnit(admobBanner);
		if(banner != null)
		{
			banner.Hide();
		}

		base.Show();
	}

	public override void Hide()
	{
		AdmobUnit banner = CustomAdmob.Instance.GetBannerUnit(admobBanner);
		if(banner != null)
		{
			banner.Show();
		}

		base.Hide();
	}

	public void OpenURL()
	{
		// A non-empty oneLink overrides both store links.
		if(string.IsNullOrEmpty(oneLink))
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(iOSVersion >= 7f)
				{
					Application.OpenURL("itms-apps://itunes.apple.com/artist/id" + appleID);
				}
				else
				{
					Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewArtist?id=" + appleID);
				}
			}
			else
			{
				Application.OpenURL("market://details?id=" + androidPackage);
			}
		}
		else
		{
			Application.OpenURL(oneLink);
		}

		Hide();
	}

	public static float iOSVersion
	{
		get
		{
			float v = -1;
			// For "iPhone OS 12.1" this yields "12.1", which is cut at the dot to "12" and parsed
			// as 12. float.TryParse writes 0 on failure, so an unparsable string returns 0, not
			// -1.
			string s = SystemInfo.operatingSystem.Replace ("iPhone OS ", "");
			int dot = s.IndexOf('.');
			float.TryParse (dot > 0 ? s.Substring (0, dot) : s, out v);
			return v;
		}
	}
}
