/*
 * Shows a result panel with one of its info objects, plays an effect sound at half volume, and
 * hides itself three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearUI : MonoBehaviour 
{
	public GameObject[] clearInfos;
	[HideInInspector] public bool isShow = false;

	[Header("Sound Setting")] 
	public AudioClip effectClip;

	private bool isShowInfo = false;
	public void OnEnable()
	{
		isShow = true;
	}

	void OnDisable()
	{
		isShow = false;
	}

	/// <summary>
	/// Only clearInfos[type] stays active; a type at or past the array length leaves the entries as
	/// they were, and a negative type hides them all. A repeat call cancels the pending Hide, so
	/// the three seconds restart from the latest call.
	/// </summary>
	public void Show(int type)
	{
		gameObject.SetActive(true);

		if(effectClip != null)
			SoundManager.Instance.PlaySound(effectClip, 0.5f, true);

		if(clearInfos != null && clearInfos.Length > type)
		{
			for(int i = 0; i < clearInfos.Length; i++)
			{
				clearInfos[i].SetActive(i == type);
			}
		}

        if(isShowInfo)
        {
            CancelInvoke("Hide");
		}

        isShowInfo = true;
        Invoke("Hide", 3f);
    }

	public void Hide()
	{
		isShowInfo = false;

		if(clearInfos != null)
		{
			for(int i = 0; i < clearInfos.Length; i++)
			{
				clearInfos[i].SetActive(false);
			}
		}

		gameObject.SetActive(false);
    }
}
