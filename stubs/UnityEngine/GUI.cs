// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI; nothing is drawn headless, so controls keep their values.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return value;
        }
    }
}
