// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; a video is always ready,
// and it counts the videos it was asked to show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int shown;
        public static bool IsReady() { return true; }
        public static void Show() { shown++; }
    }
}
