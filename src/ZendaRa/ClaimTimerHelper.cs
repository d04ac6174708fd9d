using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The game's claim timers (free recruit refresh, daily gift, special offer), on TimeManager time.
    /// </summary>
    public class ClaimTimerHelper : MonoBehaviour
    {
        public static ClaimTimerHelper Instance;

        private readonly Dictionary<ClaimTimerType, ClaimTimerObject> timers = new Dictionary<ClaimTimerType, ClaimTimerObject>();

        private void Awake()
        {
            Instance = this;
        }

        public ClaimTimerObject GetClaimTimer(ClaimTimerType type)
        {
            ClaimTimerObject timer;
            if (!timers.TryGetValue(type, out timer))
            {
                timer = new ClaimTimerObject(type.ToString(), PeriodSeconds(type));
                timers[type] = timer;
            }
            return timer;
        }

        /// <summary>
        /// Daily gift and the offer's reappearance: a day. The offer's countdown: two hours (the menu's
        /// "TwoHourTimeOut"). The free recruit refresh: an hour.
        /// </summary>
        private static int PeriodSeconds(ClaimTimerType type)
        {
            switch (type)
            {
                case ClaimTimerType.SpecialReward:
                    return 2 * 3600;
                case ClaimTimerType.RecruitingRefresh:
                    return 3600;
                default:
                    return 24 * 3600;
            }
        }
    }

    /// <summary>
    /// A timer whose period starts at each Claim; ready once the period is over (or before the first
    /// claim). Claims made within the period after the previous one ran out count as consecutive.
    /// Kept in PlayerPrefs.
    /// </summary>
    public class ClaimTimerObject
    {
        private readonly string keyClaimedAt;
        private readonly string keyPeriods;
        private readonly int period;

        public ClaimTimerObject(string name, int periodSeconds)
        {
            keyClaimedAt = "claim_timer_" + name;
            keyPeriods = "claim_timer_periods_" + name;
            period = periodSeconds;
        }

        /// <summary>Index of the last consecutive period claimed; -1 before the first claim of a streak.</summary>
        public int ContinuePeriods
        {
            get { return PlayerPrefs.GetInt(keyPeriods, -1); }
        }

        public bool IsReady
        {
            get { return GetTimeToClaim() == 0; }
        }

        /// <summary>Seconds until the timer is ready; 0 when it is.</summary>
        public int GetTimeToClaim()
        {
            if (!PlayerPrefs.HasKey(keyClaimedAt))
            {
                return 0;
            }
            return System.Math.Max(0, PlayerPrefs.GetInt(keyClaimedAt) + period - Now);
        }

        /// <summary>Starts a new period from now and counts it.</summary>
        public void Claim()
        {
            Refresh();
            PlayerPrefs.SetInt(keyPeriods, ContinuePeriods + 1);
            PlayerPrefs.SetInt(keyClaimedAt, Now);
        }

        /// <summary>Ends the streak when a whole period went by unclaimed.</summary>
        public void Refresh()
        {
            if (PlayerPrefs.HasKey(keyClaimedAt) && Now >= PlayerPrefs.GetInt(keyClaimedAt) + 2 * period)
            {
                PlayerPrefs.SetInt(keyPeriods, -1);
            }
        }

        private static int Now
        {
            get { return TimeManager.Instance.TimeStamp; }
        }
    }
}
