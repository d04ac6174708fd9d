/*
 * Serializable configuration records edited in the Unity inspector. A special offer extends
 * IapProduct with gold and silver amounts. Particle entries pair a type with a path and a keep
 * flag. The scene config pairs scene types with names and with transition types, and pairs
 * transition types with prefab paths. The plugin config holds purchase, analytics, online-config,
 * ad, leaderboard and email settings, and the font config pairs font types with fonts alongside a
 * default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// 特價商品資訊
    /// </summary>
    [System.Serializable]
    public class SpecialRewardInfo : IapProduct
    {
        public int gold;
        public int silver;
    }


    /// <summary>
    /// 粒子特效物件
    /// </summary>
    [Serializable]
    public class ParticleObject
    {
        public ParticleType particleType;
        public string path;
        public bool notDestroy;
    }

    /// <summary>
    /// 場景名稱轉換物件
    /// </summary>
    [Serializable]
    public class SceneTypeToName
    {
        public SceneType sceneType;
        public string sceneName;
    }

    /// <summary>
    /// 場景轉換物件
    /// </summary>
    [Serializable]
    public class SceneTransition
    {
        public SceneTransitionType transitionType;
        public string prefabPath;
    }

    /// <summary>
    /// 場景對應場景轉換物件
    /// </summary>
    [Serializable]
    public class SceneTypeToSceneTransition
    {
        public SceneType sceneType;
        public SceneTransitionType transition;
    }

    /// <summary>
    /// 場景轉換設定
    /// </summary>
    [Serializable]
    public class SceneTransitionConfig
    {
        public SceneTypeToName[] sceneTypeToNameArray;
        public SceneTransition[] transitionArray;
        /// <summary>
        /// Shares the SceneTransitionType key with transitionArray, so reaching a prefabPath from a
        /// scene takes two lookups: scene to transition type, then transition type to path.
        /// </summary>
        public SceneTypeToSceneTransition[] sceneToTransitionArray;
    }

    /// <summary>
    /// plugin 配置
    /// </summary>
    [Serializable]
    public class PluginManagerConfig
    {
        // 內購密鑰
        public string iabKey;
        // umeng plugin
        public string umengAppKey;
        public string umengPlatform;
        // line online config
        public string onlineConfigAppKey;
        // 廣告
        public string androidAdsInterstitial;
        /// <summary>
        /// Android and iOS each have their own interstitial and banner identifiers.
        /// </summary>
        public string androidAdsBanner;
        public string iosAdsInterstitial;
        public string iosAdsBanner;

        public VideoAdsObject unityAdsConfig;
        public VideoAdsObject admobAdsConfig;
         //平台leaderboard key
        public string leaderBoardKey;

        // 開發者email
        public string developerEmail;
    }

    /// <summary>
    /// 字體種類對應物件
    /// </summary>
    [Serializable]
    public class FontObject
    {
        public FontType fontType;
        public Font font;
    }

    /// <summary>
    /// 字體集物件
    /// </summary>
    [Serializable]
    public class FontConfig
    {
        public Font defaultFont; // 所有文字框的預設字體
        /// <summary>
        /// Entries pairing a FontType with a specific Font, alongside the default font above.
        /// </summary>
        public FontObject[] fontObjectArray;
    }
}
