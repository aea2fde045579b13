// Host side: builds the scenes in code (in place of Unity's scene files); registration and small helpers.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Garroren.Controllers;

public static class Scenes
{
    /// <summary>Layers of the Game scene.</summary>
    public static class Layer { public const int Wall = 8, Brick = 9, Crow = 10, Item = 11, Ball = 12, Floor = 13, Rocket = 14; }

    public static void Register()
    {
        Host.Register("Title", TitleScene.Build);
        Host.Register("Game", GameScene.Build);
    }

    public static Sprite Art(string name) => Resources.Load<Sprite>("Sprites/" + name);
    public static AudioClip Sfx(string name) => Resources.Load<AudioClip>("Sounds/" + name);

    /// <summary>A GameObject under parent at world position (x, y).</summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
        => Make(name, parent, x, y).AddComponent<T>();

    /// <summary>A UI object: its world position is its screen position (or its world one, in world space).</summary>
    public static RectTransform Rect(string name, Transform parent, float x, float y, float w, float h)
    {
        RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        rt.position = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    /// <summary>A plain Text; it never blocks the pointer.</summary>
    public static Text Label(string name, Transform parent, float x, float y, string text, float w = 400, float h = 50)
    {
        Text t = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    public static Text Localized(Text text, string code)
    {
        LocalizeText localize = text.gameObject.AddComponent<LocalizeText>();
        localize.target = text;
        localize.code = code;
        return text;
    }

    public static Image Picture(string name, Transform parent, float x, float y, float w, float h, string sprite, bool raycast = false)
    {
        Image image = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        image.raycastTarget = raycast;
        return image;
    }

    /// <summary>A UI button with its Text label (a localized one when code is given) and, unless its click plays
    /// its own sound, a SoundButton.</summary>
    public static Button Btn(string name, Transform parent, float x, float y, float w, float h, string label, UnityAction onClick, string code = null, bool clickSound = true)
    {
        Button button = Picture(name, parent, x, y, w, h, "Button", true).gameObject.AddComponent<Button>();
        if (clickSound) button.gameObject.AddComponent<SoundButton>().soundName = "Button";
        Text text = Label("Label", button.transform, x, y, label, w, h);
        if (code != null) Localized(text, code);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A popup: inactive until shown, then its raycast-target background covers the screen.</summary>
    public static T Popup<T>(string name, Transform canvas) where T : PopupBase
    {
        Image background = Picture(name, canvas, 360, 640, 720, 1280, "Panel", true);
        T popup = background.gameObject.AddComponent<T>();
        popup.buttonClip = Sfx("Button");
        background.gameObject.SetActive(false);
        return popup;
    }

    public static Camera MainCamera(float x, float y, float size)
    {
        Camera camera = Add<Camera>("Main Camera", null, x, y);
        camera.transform.position = new Vector3(x, y, -10);
        camera.gameObject.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = size;
        return camera;
    }

    /// <summary>The EventSystem, the ads (a second copy removes itself) and the screen-space Canvas.</summary>
    public static Transform Common()
    {
        Add<EventSystem>("EventSystem");
        CustomAdmob admob = Add<CustomAdmob>("CustomAdmob");
        admob.units.Add(new AdmobUnit { name = "Default", unitId = "ca-app-pub-0000000000000000/1000000000" });
        admob.interstitialId = "ca-app-pub-0000000000000000/2000000000";
        admob.rewardId = "ca-app-pub-0000000000000000/3000000000";
        RectTransform canvas = Rect("Canvas", null, 360, 640, 720, 1280);
        canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
        return canvas;
    }
}
