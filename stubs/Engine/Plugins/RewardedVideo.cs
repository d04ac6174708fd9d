// Stand-in for the rewarded-video ads SDK behind PluginManager: the ad plays and is watched to the end.
using System;
using UnityEngine;

namespace Plugins
{
    public static class RewardedVideo
    {
        public static void Show(string channel, Action onWatched)
        {
            Debug.Log("RewardedVideo: " + channel + " watched to the end");
            onWatched();
        }
    }
}
