/*
 * Keeps one Localization object across scenes. It loads every TextAsset under Resources/Language,
 * chooses a language from the saved preference or the system language, and parses that asset's
 * JSON into code/text pairs. Get and Localize look codes up in those pairs. Change swaps in
 * another loaded asset, saves the choice, picks that language's font and fires RefreshAction so
 * that subscribed LocalizeText and LocalizeImage components redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Localization : MonoBehaviour {
	
	 static Localization instance;
	
	public string defaultName = "English";
	public Font defaultFont;
	public List<LocalizeFont> customFonts;
	
	//assets : all language text asset
	List<LocalizeAsset> assets = new List<LocalizeAsset>();
	/// <summary>
	/// Invoked only after Change has loaded a different language.
	/// </summary>
	public Action RefreshAction;
	
	/// <summary>
	/// Holds two entries, each mapping a language name to a short code. GetLocaleCode and
	/// GetLocaleLanguage search it in opposite directions.
	/// </summary>
	Dictionary<string, string> codes;
	
	List<LocalizeData> loadData;
	Font selectedFont;

    #region initialize
    void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
			
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		LoadLocaleCode();
		
		LoadAssets();
	}
	
	public static Localization Instance {
		get {
			// Creates the object on demand. AddComponent runs Awake at once, which loads the
			// assets, but Inspector fields such as defaultFont and customFonts are empty on an
			// object made here.
			if (instance == null) {
				GameObject go = new GameObject("Localization");
				instance = go.AddComponent<Localization>();
			}
			
			return instance;
		}
	}
	#endregion
 

    public string Get(string code) {
        if (loadData != null) {
            LocalizeData find = loadData.Find(a => a.code.Equals(code));
            if (find != null && !string.IsNullOrEmpty(find.data))
            {
                // Turns a literal backslash followed by n in the JSON text into a real line break.
                // For example, "A\\nB" becomes two lines.
                return find.data.Replace("\\n", "\n");
            }
        }
        // An unknown code, or one with empty text, comes back unchanged, so missing entries show
        // their raw code.
        return code;
    }

    public void Localize(string code, Text text, params object[] values)
    {
        if (text != null)
        {
            text.font = GetFont();
            if (values != null && values.Length > 0)
            {
                // The stored text acts as a format string: "Score {0}" with values {5} becomes
                // "Score 5".
                text.text = string.Format(Get(code), values);
            }
            else
            {
                text.text = Get(code);
            }
        }
        Debug.Log("Localized");
    }

    public Font GetFont() {
		if (selectedFont != null) {
			return selectedFont;
		} else {
			return defaultFont;
		}
	}
	
	void LoadAssets() {
		TextAsset [] langAll = Resources.LoadAll<TextAsset>("Language/");
        // The editor always uses the saved preference, falling back to defaultName, and never
        // looks at the system language.
        if (Application.isEditor || PlayerPrefs.HasKey("Language"))
        {
            defaultName = PlayerPrefs.GetString("Language", defaultName);
        }
        else
        {
            string lang = Application.systemLanguage.ToString();
            // The Chinese variants map to asset names. Other languages use the enum name, such as
            // "Korean", and are adopted only if an asset with exactly that name exists; otherwise
            // defaultName stays as it is.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                lang = "Chinese_S";
            } else if(Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                lang = "Chinese_T";
            }
            for (int i = 0, max = langAll.Length; i < max; ++i)
            {
                if (langAll[i].name.Equals(lang))
                {
                    defaultName = lang;
                }
            }
        }

		LocalizeFont findFont = null;
		if (customFonts != null) {
			findFont = customFonts.Find(font => font.language.Equals(defaultName));
		}
		
		if (findFont != null) {
			selectedFont = findFont.font;
		} else {
			selectedFont = defaultFont;
		}
		
		if (langAll != null) {
			Debug.Log("Find Text Assets (Language) : " + langAll.Length);
			for (int i = 0, max = langAll.Length; i < max; ++i) {
				LocalizeAsset asset = new LocalizeAsset();
				asset.name = langAll[i].name;
				asset.textAsset = langAll[i];
				// Only the chosen language is parsed here. The other assets are kept so that
				// Change can parse them later.
				if(defaultName.Equals(asset.name)) {
					LoadLocalize(asset.textAsset.text);
				}
				assets.Add(asset);
			}
		} else {
			Debug.Log("Not found folder : Language");
		}
	}
	
	void LoadLocalize(string text) {
        try
        {
            // Expects a JSON array of objects with code and data fields. On a JsonException,
            // loadData keeps its earlier value, which is null at startup, so Get falls back to
            // returning codes.
            loadData = JsonMapper.ToObject<List<LocalizeData>>(text);
        }
        catch (JsonException e) {
            Debug.Log(e.Message);
        }
    }
    
    public void Change(string language) {
		// Asking for the current language, or for a name with no loaded asset, changes nothing and
		// fires no refresh.
		if (assets != null && defaultName != language) {
			LocalizeAsset asset = assets.Find(lang => lang.name.Equals(language));

			if (asset != null) {
                defaultName = asset.name;
				LoadLocalize(asset.textAsset.text);
                PlayerPrefs.SetString("Language", defaultName);
                LocalizeFont findFont = customFonts.Find(font => font.language.Equals(defaultName));
                if (findFont != null) {
                    selectedFont = findFont.font;
                } else {
                    selectedFont = defaultFont;
                }
				
				if (RefreshAction != null) {
					RefreshAction();

					Debug.Log("Refresh Localize");
				}
			}
		}
	}

	public void LoadLocaleCode() {
		if (codes == null) {
			codes = new Dictionary<string, string>();
			codes.Add("English", "en");
			codes.Add("Korean", "ko");
		}
	}

	/// <summary>
	/// Returns an empty string for a language that is not in the table.
	/// </summary>
	public string GetLocaleCode(string language) {
		if (codes != null) {
			foreach (KeyValuePair<string, string> lang in codes) {
				if (lang.Key.Equals(language)) {
					return lang.Value;
				}
			}
		}

		return string.Empty;
	}
    public string GetLocaleLanguage(string code)
    {
        if (codes != null)
        {
            foreach (KeyValuePair<string, string> lang in codes)
            {
                if (lang.Value.Equals(code))
                {
                    return lang.Key;
                }
            }
        }

        return string.Empty;
    }
}

/// <summary>
/// Pairs a loaded TextAsset with its asset name, which doubles as the language name.
/// </summary>
public class LocalizeAsset {
	
	public string name;
	public TextAsset textAsset;
}

[Serializable]
public class LocalizeData {
	
	public string code;
	public string data;
}

[Serializable]
public class LocalizeFont {
	
	public string language;
	public Font font;
}
