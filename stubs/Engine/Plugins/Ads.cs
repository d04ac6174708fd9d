// Stand-in for the interstitial and banner ads SDK behind PluginManager: shown or hidden, logged.
using UnityEngine;

namespace Plugins
{
    public static class Interstitial
    {
        public static void Show(string position)
        {
            Debug.Log("Interstitial: " + position);
        }
    }

    public static class Banner
    {
        public static void Show()
        {
            Debug.Log("Banner: shown");
        }

        public static void Hide()
        {
            Debug.Log("Banner: hidden");
        }
    }
}
