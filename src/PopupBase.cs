using UnityEngine;

/// <summary>
/// Base of every popup: opening and closing it activates and deactivates its object, and the back
/// key reaches the open popup through Backkey.
/// </summary>
public class PopupBase : MonoBehaviour
{
    [Header("Sound Setting")]
    public AudioClip buttonClip;

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Backkey()
    {
        Hide();
    }

    /// <summary>
    /// LateUpdate, not Update: SupporterPanel declares its own private Update, which would hide a
    /// base Update from Unity's message lookup, and the back key must reach it too.
    /// </summary>
    void LateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Backkey();
        }
    }
}
