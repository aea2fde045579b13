/*
 * Switches the Localization singleton to the language named in the field, and ignores an empty
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageChange : MonoBehaviour {

    public string language = "English";


    public void Change() {
        if (!string.IsNullOrEmpty(language)) {
            Localization.Instance.Change(language);
        }
    }
}
