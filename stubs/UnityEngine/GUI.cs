// Stand-in for UnityEngine's immediate-mode GUI and Gizmos (Unity engine, not available here):
// nothing is drawn; GUI.Button returns true for the click the host delivered with Host.Click(x, y)
// (GUI coordinates, top-left origin) when the button's rect, offset by the open groups, holds it.
// The first button hit during the OnGUI pass takes the click (lower GUI.depth runs first).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public static GUIStyle none { get { return new GUIStyle(); } }
        public GUIStyle() { }
    }

    public class GUIContent
    {
        public GUIContent() { }
    }

    public static class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2? click;
        static Vector2 origin = Vector2.zero;

        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;

        internal static void SetClick(float x, float y) { click = new Vector2(x, y); }

        internal static void BeginBehaviour()
        {
            depth = 0;
            enabled = true;
            groups.Clear();
            origin = Vector2.zero;
        }

        internal static void EndPass()
        {
            click = null;
            groups.Clear();
            origin = Vector2.zero;
        }

        internal static void Reset()
        {
            click = null;
            depth = 0;
            enabled = true;
            groups.Clear();
            origin = Vector2.zero;
        }

        static bool Hit(Rect position)
        {
            if (!click.HasValue || !enabled) return false;
            Rect r = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
            if (!r.Contains(click.Value)) return false;
            click = null;
            return true;
        }

        public static bool Button(Rect position, string text) { return Hit(position); }
        public static bool Button(Rect position, Texture image) { return Hit(position); }
        public static bool Button(Rect position, GUIContent content) { return Hit(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Hit(position); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Hit(position); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Hit(position); }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }

        public static void BeginGroup(Rect position) { BeginGroup(position, GUIStyle.none); }

        /// <summary>
        /// Only the origin moves in this stub; unlike Unity, the group's size does not clip, so a
        /// button reaching past the group's rect still takes a click there.
        /// </summary>
        public static void BeginGroup(Rect position, GUIStyle style)
        {
            groups.Push(origin);
            origin = new Vector2(origin.x + position.x, origin.y + position.y);
        }

        public static void EndGroup()
        {
            if (groups.Count > 0) origin = groups.Pop();
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
