// Stand-in for Unity's engine: the host's entry (scenes, frames, pointer and keys, clicks, the screen as text, reset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        const float Step = 1f / 60f;

        // Every Debug message and engine event since Reset.
        public static readonly List<string> Logs = new List<string>();

        public static void Register(string scene, Action build) => SceneManager.builders[scene] = build;

        // As SceneManager.LoadScene, done at once.
        public static void Load(string scene) => SceneManager.LoadNow(scene);

        public static void Frame() => World.Frame(null);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Step - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void SetScreen(int width, int height)
        {
            UnityEngine.Screen.width = width;
            UnityEngine.Screen.height = height;
        }

        // Pointer in screen pixels, mouse button 0: each call is one frame. As Unity's EventSystem does for a mouse,
        // after Update the UI object under a press gets pointer down, pointer exit when the pointer leaves it, and
        // pointer up on release, with the click (a Button's onClick among them) only when released over it.
        static GameObject pressed;
        static bool pressedOver;

        public static void Press(float x, float y)
        {
            Input.pointer = new Vector3(x, y, 0f);
            Input.held = Input.pressed = true;
            World.Frame(() =>
            {
                pressed = UnderPointer();
                pressedOver = pressed != null;
                if (pressedOver) PointerDown(pressed);
            });
            Input.pressed = false;
        }

        public static void Move(float x, float y)
        {
            Input.pointer = new Vector3(x, y, 0f);
            World.Frame(() =>
            {
                if (!pressedOver || UnderPointer() == pressed) return;
                pressedOver = false;
                foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(pressed)) h.OnPointerExit(PointerData());
            });
        }

        public static void Release(float x, float y)
        {
            Input.pointer = new Vector3(x, y, 0f);
            Input.held = false;
            Input.released = true;
            World.Frame(() =>
            {
                if (pressed != null) PointerUp(pressed, UnderPointer() == pressed);
                pressed = null;
            });
            Input.released = false;
        }

        public static void Drag(float x0, float y0, float x1, float y1)
        {
            Press(x0, y0);
            const int moves = 4;
            for (int i = 1; i <= moves; i++) Move(x0 + (x1 - x0) * i / moves, y0 + (y1 - y0) * i / moves);
            Release(x1, y1);
        }

        // A frame with GetKeyDown, then a frame with GetKeyUp.
        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
            Input.keysDown.Remove(key);
            Input.keysUp.Add(key);
            Frame();
            Input.keysUp.Remove(key);
        }

        // One frame in which, after Update, the object gets pointer down, up and click.
        public static void Click(string name)
        {
            GameObject go = Find(name) ?? throw new ArgumentException("Click: no active object '" + name + "'");
            World.Frame(() =>
            {
                PointerDown(go);
                PointerUp(go, true);
            });
        }

        static PointerEventData PointerData() => new PointerEventData(EventSystem.current) { position = Input.pointer };

        // The topmost UI object under the pointer.
        static GameObject UnderPointer()
        {
            if (EventSystem.current == null) return null;
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(PointerData(), hits);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        static void PointerDown(GameObject go)
        {
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(PointerData());
        }

        static void PointerUp(GameObject go, bool click)
        {
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go)) h.OnPointerUp(PointerData());
            if (!click) return;
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(go)) h.OnPointerClick(PointerData());
        }

        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (!go.activeInHierarchy) return list;
            foreach (Component c in go.components)
                if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(handler);
            return list;
        }

        // The active GameObject of that name, or of that path ("Parent/Child", from any depth).
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.Active())
            {
                string path = PathOf(go);
                if (path == name || path.EndsWith("/" + name)) return go;
            }
            return null;
        }

        static string PathOf(GameObject go) =>
            go.transform.parent is null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        // One line per active object that shows a text or a sprite: path, position, "text", [sprite], (off).
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in World.Active())
            {
                var shown = new StringBuilder();
                foreach (Text text in go.GetComponents<Text>())
                    if (text.enabled) shown.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                foreach (Image image in go.GetComponents<Image>())
                    if (image.enabled && image.sprite != null) shown.Append(" [").Append(image.sprite.name).Append(']');
                foreach (SpriteRenderer sr in go.GetComponents<SpriteRenderer>())
                    if (sr.enabled && sr.sprite != null) shown.Append(" [").Append(sr.sprite.name).Append(']');
                if (shown.Length == 0) continue;
                Selectable selectable = go.GetComponent<Selectable>();
                if (selectable != null && !selectable.interactable) shown.Append(" (off)");
                Vector3 p = go.transform.position;
                sb.Append(PathOf(go)).Append(" (").Append(Round(p.x)).Append(", ").Append(Round(p.y)).Append(')')
                  .Append(shown).Append('\n');
            }
            return sb.ToString();
        }

        static string Round(float v) => (Math.Round(v, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);

        // Quits: destroys everything at once without messages, writes PlayerPrefs as a quit does and clears the
        // engine's state; the builders stay.
        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            Time.Reset();
            Input.Reset();
            Logs.Clear();
            pressed = null;
            pressedOver = false;
            PlayerPrefs.ClearCache();
            SceneManager.Reset();
            ResetMedia();
            ResetPhysicsUI();
        }

        static partial void ResetMedia();
        static partial void ResetPhysicsUI();
    }
}
