/*
 * Shows the sprite for the current language on an Image, falling back to defaultSprite when no
 * entry matches. It subscribes to RefreshAction in Awake, so a language change swaps the sprite,
 * and it unsubscribes when destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour {

	public Image target;
	
	public Sprite defaultSprite;
	
	public LocaleImage [] sprites;
	
	public bool isAutoLocalize = true;
	// Use this for initialization
	void Awake() {
		Localization.Instance.RefreshAction += Localize;
	}

	void OnDestroy() {
		Localization.Instance.RefreshAction -= Localize;
	}

	void Start () {
		if (target == null) {
			target = GetComponent<Image>();
		}
		
		if (isAutoLocalize) {
			Localize();
		}
	}
	
	public void Localize () {
		// The current language is read from defaultName, which Change overwrites.
		string language = Localization.Instance.defaultName;
		
		if (target != null && !string.IsNullOrEmpty(language)) {
			
			LocaleImage find = null;
			// Takes the first entry whose name matches the language.
			for (int i = 0, max = sprites.Length; i < max; ++i) {
				if (sprites[i].language.Equals(language)) {
					find = sprites[i];
					break;
				}
			}
			
			if (find != null) {
				target.sprite = find.sprite;
			} else {
				target.sprite = defaultSprite;
			}
			
			find = null;
		}
	}
}

[Serializable]
public class LocaleImage {
	
	public string language;
	public Sprite sprite;
}
