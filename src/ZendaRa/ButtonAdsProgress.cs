/*
 * Shows how many rewarded ads have been watched toward a ZendaRaObject's adsNeed, and turns the
 * attached Button into a "watch ad" trigger. Init must run first to supply the object and the
 * completion callback; until then, Refresh does nothing. Each completed ad raises the counters,
 * redraws the bar, records a WatchAds achievement, then runs the callback and logs an analytics
 * event. Refresh is also subscribed to the profile's AdsFinishedEvent while enabled, so it can
 * redraw when the profile raises that event.
 */
namespace ZendaRa
{
    using UnityEngine;
    using UnityEngine.UI;
    using Consts;
    using UnityEngine.Events;
    using System;

    public class ButtonAdsProgress : MonoBehaviour
    {

        public Image progressBar;

        public Text progressText;

        /// <summary>
        /// Set only by Init and null until then, which makes Refresh and SDKStatisticsAds return
        /// early.
        /// </summary>
        private ZendaRaObject zendaRaObject;

        /// <summary>
        /// Caller's callback for a completed ad; when it is null, the click tone and the analytics
        /// logging are skipped too.
        /// </summary>
        private Action adsFinishedEvent;

        private void OnEnable()
        {
            // Refreshing on enable lets the display catch up with counts that changed while the
            // button was disabled.
            Refresh();
            StrategyGameData.Instance.profile.AdsFinishedEvent += Refresh;
        }

        private void OnDisable()
        {
            // Pairs with the subscription in OnEnable, so a disabled or destroyed button is no
            // longer refreshed.
            StrategyGameData.Instance.profile.AdsFinishedEvent -= Refresh;
        }


        public virtual void Refresh()
        {
            if (zendaRaObject == null)
            {
                return;
            }

            // In the non-accumulating mode, progress counts only the ads watched for this object;
            // otherwise it shows the profile-wide AdsCount shared by all objects. For example,
            // with adsNeed 5 and 3 ads, the bar fills to 0.6 and the text reads "3/5".
            int currentAd = 0;
            if (zendaRaObject.adsNotAccumulate)  //ads不累加
            {
                currentAd = zendaRaObject.AdsFinished;
                if (progressBar != null)
                {
                    progressBar.fillAmount = currentAd * 1.0f / zendaRaObject.adsNeed;
                }

                if (progressText != null)
                {
                    progressText.text = currentAd + "/" + (float)(zendaRaObject.adsNeed);
                }
            }
            else  //ads累加
            {
                currentAd = StrategyGameData.Instance.profile.AdsCount;
                if (progressBar != null)
                {
                    progressBar.fillAmount = currentAd * 1.0f / zendaRaObject.adsNeed;
                }

                if (progressText != null)
                {
                    progressText.text = currentAd + "/" + (float)(zendaRaObject.adsNeed);
                }
            }
        }

        /// <summary>
        /// The base version adds one WatchAds achievement per completed ad; it is virtual so
        /// subclasses can extend it.
        /// </summary>
        public virtual void OnAdsFinished()
        {
            StrategyGameData.Instance.achievementConfig.AddAchievement(AchievementType.WatchAds, 1);
        }

        public virtual void Init(ZendaRaObject zendaRaObject, Action finishedEvent)
        {
            this.zendaRaObject = zendaRaObject;
            this.adsFinishedEvent = finishedEvent;

            // Without a Button, the object and callback are still stored, but no click handling is
            // wired.
            Button btn = GetComponent<Button>();
            if (btn == null)
            {
                Debug.LogError("Ads Button 为空");
                return;
            }
            Refresh();

            // Clearing earlier listeners keeps repeated Init calls from stacking handlers that
            // would each show an ad on one click.
            btn.onClick.RemoveAllListeners();
            if (zendaRaObject.adsNotAccumulate)
            {
                btn.onClick.AddListener(() =>
                {
                    PluginManager.Instance.ShowRewardAds(() =>
                    {
                        // Both counters rise here: the per-object count drives this mode's
                        // display, and AdsCount stays current for accumulating buttons.
                        zendaRaObject.AdsFinished++;
                        StrategyGameData.Instance.profile.AdsCount++;
                        Refresh();

                        OnAdsFinished();

                        if (adsFinishedEvent != null)
                        {
                            AudioManager.Instance.PlayTone(ToneType.UI_Click);
                            adsFinishedEvent();
                            //SDK统计Ads
                            SDKStatisticsAds();
                        }
                    }, RewardVideoChanel.UNITY);

                });
            }
            else
            {
                btn.onClick.AddListener(() =>
                {
                    PluginManager.Instance.ShowRewardAds(() =>
                    {
                        // Only the shared AdsCount rises in this mode, and Refresh then shows it
                        // against adsNeed.
                        StrategyGameData.Instance.profile.AdsCount++;
                        Refresh();

                        OnAdsFinished();

                        if (adsFinishedEvent != null)
                        {
                            adsFinishedEvent();
                            //SDK统计Ads
                            SDKStatisticsAds();
                        }
                    }, RewardVideoChanel.UNITY);

                });
            }
        }


        private void SDKStatisticsAds()
        {
            if (zendaRaObject == null)
            {
                return;
            }

            // Maps the object's type to a consume category and logs one video-ad event; types not
            // listed here log nothing.
            switch (zendaRaObject.objectType)
            {
                case ZendaRaObjectType.RECRUIT_REFRESH:
                    PluginManager.Instance.LogEvent(CONSUMETYPE.QISHUAXIN.ToString(), GAMESTATISCSTYPE.SHIPINGUANGGAO.ToString(), string.Empty, 1L);
                    break;
                case ZendaRaObjectType.CHARACTER:
                    PluginManager.Instance.LogEvent(CONSUMETYPE.MAIYINGXIONG.ToString(), GAMESTATISCSTYPE.SHIPINGUANGGAO.ToString(), string.Empty, 1L);
                    break;
                case ZendaRaObjectType.RECRUIT_LEVEL_UP:
                    PluginManager.Instance.LogEvent(CONSUMETYPE.QISHENGJI.ToString(), GAMESTATISCSTYPE.SHIPINGUANGGAO.ToString(), string.Empty, 1L);
                    break;
                case ZendaRaObjectType.SKILL_REPLACE:
                    PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGTIHUAN.ToString(),GAMESTATISCSTYPE.SHIPINGUANGGAO.ToString(), string.Empty, 1L);
                    break;
                case ZendaRaObjectType.SKILL_SLOT_UNLOCK:
                    PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGJIESUO.ToString(), GAMESTATISCSTYPE.SHIPINGUANGGAO.ToString(), string.Empty, 1L);
                    break;
                default:

                    break;
            }
        }
    }
}
