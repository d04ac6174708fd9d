using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Price / unlock descriptor of something bought with gold, silver or rewarded ads.
    /// </summary>
    [Serializable]
    public class ZendaRaObject
    {
        public ZendaRaObjectType objectType;
        public bool fromGold;
        public bool fromSliver;
        public bool fromAds;
        public bool fromActivity;
        /// <summary>True: only ads watched for this object count (AdsFinished); false: the profile's AdsCount.</summary>
        public bool adsNotAccumulate;
        public int goldNeed;
        public int sliverNeed;
        public int adsNeed;
        /// <summary>Names this object in the save; unique among objects of one objectType.</summary>
        public string saveKey;

        protected int adsFinished;

        /// <summary>
        /// Ads watched for this object, kept in PlayerPrefs (CharacterData keeps it in its database row).
        /// </summary>
        public virtual int AdsFinished
        {
            get
            {
                adsFinished = PlayerPrefs.GetInt(AdsFinishedKey, 0);
                return adsFinished;
            }
            set
            {
                adsFinished = value;
                PlayerPrefs.SetInt(AdsFinishedKey, adsFinished);
            }
        }

        private string AdsFinishedKey
        {
            get { return "ads_finished_" + objectType + "_" + saveKey; }
        }
    }
}
