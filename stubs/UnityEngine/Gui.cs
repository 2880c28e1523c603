// Stand-in for Unity's immediate-mode GUI: nothing is drawn; what OnGUI draws in a frame is recorded
// for the host, and the host presses buttons and types into text fields (the nth drawn in a frame).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static bool enabled = true;
        internal static List<string> drawing = new List<string>(), drawn = new List<string>();
        internal static (string text, int nth)? pressed, pressing;
        internal static readonly Dictionary<int, string> typed = new Dictionary<int, string>();

        internal static void BeginFrame()
        {
            drawing = new List<string>();
            pressing = pressed;
            pressed = null;
            enabled = true;
        }
        internal static void EndFrame()
        {
            drawn = drawing;
            pressing = null;
        }
        internal static void Reset()
        {
            drawing.Clear(); drawn.Clear(); typed.Clear();
            pressed = pressing = null;
            enabled = true;
        }

        public static void Box(Rect position, string text) => drawing.Add("Box:" + text);
        public static void Label(Rect position, string text) => drawing.Add("Label:" + text);
        public static bool Button(Rect position, string text)
        {
            int nth = drawing.Count(d => d == "Button:" + text);
            drawing.Add("Button:" + text);
            if (!enabled || pressing != (text, nth)) return false;
            pressing = null;
            return true;
        }
        public static string TextField(Rect position, string text)
        {
            int nth = drawing.Count(d => d.StartsWith("TextField:"));
            if (enabled && typed.Remove(nth, out var t)) text = t;
            drawing.Add("TextField:" + text);
            return text;
        }
        /// <summary>
        /// The rect is ignored; in Unity a group shifts and clips everything drawn inside it until
        /// EndGroup.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawing.Add("Window:" + text);
            func(id);
            return clientRect;
        }
        /// <summary>
        /// The scroll position comes back unchanged, since no user scrolls here; Unity's
        /// GUI.BeginScrollView returns the position as changed by any scrolling in that frame.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }
}
