// Stand-in for UnityEngine.Screen (Unity engine, not available here): the display size and density,
// set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320f;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
            dpi = 320f;
        }
    }
}
