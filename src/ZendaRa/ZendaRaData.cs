using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The framework's data asset (Resources/Data/ZendaRaData): particles, UI sprite tables, daily gifts,
    /// offers, IAP products and scene names.
    /// </summary>
    [Serializable]
    public class ZendaRaData : WriteableScriptableObject
    {
        public static ZendaRaData Instance;

        public ParticleObject[] particleObjectArray;
        public DisplayUISprite UISpriteArray;
        public DailyGiftInfo[] DailyGiftInfoArray;
        public SpecialRewardInfo[] SpecialRewardInfoArray;
        public IapProduct[] iapProductArray;
        public SceneTransitionConfig sceneTransitionConfig;

        public override void Init()
        {
            base.Init();
            Instance = this;
        }
    }

    /// <summary>
    /// The sprite tables the views index (by hero level, hero type, product, etc.).
    /// </summary>
    [Serializable]
    public class DisplayUISprite
    {
        public Sprite[] frameSpriteArray;
        public Sprite[] bgSpriteArray;
        public Sprite[] heroTypeSpriteArray;
        public Sprite[] skillLevelSpriteArray;
        public Sprite[] qualityBoxArray;
        public Sprite[] shopSpriteArray;
        public Sprite[] videoSpriteArray;
        public Sprite[] flagSpriteArray;
        public Sprite[] recruitingFrameSpriteArray;
        public Sprite recruitingBgSprite;
        public Sprite[] achievementSpriteArray;
        public Sprite[] statisticalSpriteArray;
        public Sprite[] fightViewSpriteArray;
        public Sprite[] missonSpriteArray;
        public Sprite[] specialRewardSpriteArray;
    }

    /// <summary>
    /// One day of the seven-day sign-in.
    /// </summary>
    [Serializable]
    public class DailyGiftInfo
    {
        public int coinCount;
    }

    /// <summary>
    /// Per-ad-network video settings (PluginManagerConfig); the ads stand-in reads none.
    /// </summary>
    [Serializable]
    public class VideoAdsObject
    {
    }
}
