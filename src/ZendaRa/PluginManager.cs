using System;
using Consts;
using Plugins;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The game's door to the store, the ads and the analytics SDKs.
    /// </summary>
    public class PluginManager : MonoBehaviour
    {
        public static PluginManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>Buys a product from the store; done gets whether it was paid.</summary>
        public void Purchase(string iapKey, Action<bool> done)
        {
            Store.Purchase(iapKey, done);
        }

        /// <summary>Plays a rewarded video; onRewarded runs when it was watched to the end.</summary>
        public void ShowRewardAds(Action onRewarded, RewardVideoChanel channel)
        {
            RewardedVideo.Show(channel.ToString(), onRewarded);
        }

        public void RequestInterstitial(AdsPosition position)
        {
            Interstitial.Show(position.ToString());
        }

        public void ShowBanner()
        {
            Banner.Show();
        }

        public void HideBanner()
        {
            Banner.Hide();
        }

        /// <summary>Reports one start of the game (version and device).</summary>
        public void GameStatiscsData()
        {
            LogEvent("game_start", Utility.VersionNameToVersionCode(Application.version).ToString(), SystemInfo.deviceUniqueIdentifier, 1);
        }

        /// <summary>An analytics event: id, category, label, count.</summary>
        public void LogEvent(string eventId, string category, string label, long count)
        {
            Analytics.LogEvent(eventId, category, label, count);
        }
    }
}
