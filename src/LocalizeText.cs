/*
 * Fills a Text from a localization code, with optional format values and an optional font change.
 * Start localizes once if isAutoLocalize is set, and the RefreshAction subscription made in Awake
 * redraws it after each language change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class LocalizeText : MonoBehaviour {

    public Text target;
    public string code;
    /// <summary>
    /// Remembered from LocalizeValue, so later refreshes reapply the same arguments to the new
    /// language's text.
    /// </summary>
    object[] values;

    public bool isChangeFont = true;
    public bool isAutoLocalize = true;
    void Awake() {
        Localization.Instance.RefreshAction += Localize;
	}

	void OnDestroy() {
		Localization.Instance.RefreshAction -= Localize;
	}
    
	void Start () {
		if (target == null) {
			target = GetComponent<Text>() ;
		}

        if (isAutoLocalize)
        {
            Localize();
        }
    }
    
	public void Localize () {

        if (isChangeFont)
        {
            // This path also sets the font. Null target and empty values are handled inside
            // Localization.Localize.
            Localization.Instance.Localize(this.code, target, values);
        }
        else if (target != null && !string.IsNullOrEmpty(code))
        {
            if (values != null) {
                LocalizeValue(values);
            } else {
                target.text = Localization.Instance.Get(code);
            }
        }
    }

    public void LocalizeValue(params object[] param)
    {
        values = param;
        if (isChangeFont)
        {
            Localization.Instance.Localize(this.code, target, values);
        }
        else if (target != null && !string.IsNullOrEmpty(code))
        {
            // The stored text serves as the format string, so its placeholders must match the
            // number of values passed.
            target.text = string.Format(Localization.Instance.Get(code), values);
        }
    }
    /// <summary>
    /// The editor calls this when the component is added or reset, so the target is filled in
    /// before play.
    /// </summary>
    void Reset() {
        if (target == null)
        {
            target = GetComponent<Text>();
        }
    }
}
