// Stand-in for the engine's immediate-mode GUI (UnityEngine) that the older version's screens draw
// with in OnGUI: GUI, GUISkin, GUIStyle, GUIUtility, Event and the GUITexture element. Nothing is
// drawn and no route leads to those screens, so no GUI.Button is ever clicked; Event follows the
// host's mouse. GUI coordinates start at the top left of the screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin current;

        public static GUISkin skin { get => current ?? (current = new GUISkin()); set => current = value; }

        public static bool Button(Rect position, string text, GUIStyle style) => false;

        public static bool Button(Rect position, Texture image, GUIStyle style) => false;

        public static void DrawTexture(Rect position, Texture image) { }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        /// <summary>There is no typing into IMGUI fields here: the text comes back as it was.</summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => text;
    }

    public class GUISkin : Object
    {
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>The style of that name, the built-in text field's or a custom one's, as a style string names it.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            var style = string.Equals(styleName, textField.name, StringComparison.OrdinalIgnoreCase) ? textField
                : customStyles.FirstOrDefault(s => s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
            if (style != null) return style;
            Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return new GUIStyle();
        }
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;

        public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
    }

    public enum TextAnchor { UpperLeft = 0, MiddleLeft = 3 }

    public static class GUIUtility
    {
        /// <summary>Turns the GUI drawing that follows about the pivot; nothing is drawn here, so it changes nothing.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7 }

    /// <summary>The GUI event of this frame, from the host's mouse: pressed, held (drag) or released.</summary>
    public class Event
    {
        public EventType type;
        public Vector2 mousePosition;

        public static Event current => new Event
        {
            type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.GetMouseButtonUp(0) ? EventType.MouseUp
                : Input.GetMouseButton(0) ? EventType.MouseDrag : EventType.Repaint,
            mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)
        };
    }

    /// <summary>The legacy screen-space image: its texture and tint.</summary>
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
