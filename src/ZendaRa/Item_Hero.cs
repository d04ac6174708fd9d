/*
 * Renders one hero entry in the shop's scrolling list and handles recruiting that hero by watching
 * ads, paying silver or paying gold. Init takes the entry at its index from
 * ShopView.Instance.CharacterDataList, and InitData then shows one purchase button, or only the
 * received stamp once the hero is employed. A successful recruit sets Employ, may raise the hero's
 * Exp to the level of the current MissionDay, pushes a congratulation screen and calls
 * shopView.Refresh. A full backpack opens the recruiting-slot screen instead. Awake must run
 * before Init, because InitData uses the child references that Awake caches.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using ZendaRa;
using UnityEngine.Events;
using System;

namespace ZendaRa
{
    public class Item_Hero : LoopScrollRectItem
    {
        private Button ads;
        private Button gold;
        private Button silver;

        private Text silverCoin;
        private Text goldCoin;
        private Text nameText;
        private Image specialEffect;
        private Image photo;
        private Button photo_btn;
        private Image received;
        private Button detail;
        private ShopView shopView;
        /// <summary>
        /// Entry currently shown by this item. Click handlers that are registered once read this
        /// field when clicked, so they act on whatever entry the latest Init assigned.
        /// </summary>
        private CharacterData characterData;
        private ButtonAdsProgress buttonAdsProgress;
        private StrategyGameProfile profile;
        /// <summary>
        /// Level thresholds from the level-up config, cached once in Awake. GetLevelByExp scans
        /// them in array order.
        /// </summary>
        private ExpToLevel[] expToLevel;
        private Image videoIcon;
        private Image video_BG;
        private void Awake()
        {
            // Children are looked up by fixed path names, so renaming any child in the prefab
            // breaks these lookups.
            ads = transform.Find("button_Video").GetComponent<Button>();
            gold = transform.Find("button_Gold").GetComponent<Button>();
            videoIcon = transform.Find("button_Video/VideoIcon").GetComponent<Image>();
            video_BG = transform.Find("button_Video/Video_BG").GetComponent<Image>();
            
            silver = transform.Find("button_Silver").GetComponent<Button>();
            silverCoin = transform.Find("button_Silver/Coin").GetComponent<Text>();
            goldCoin = transform.Find("button_Gold/Coin").GetComponent<Text>();
            nameText = transform.Find("Name").GetComponent<Text>();
            specialEffect = transform.Find("SpecialEffect").GetComponent<Image>();
            photo = transform.Find("Photo").GetComponent<Image>();
            received = transform.Find("Received").GetComponent<Image>();
            detail = transform.Find("Detail").GetComponent<Button>();
            // The ad progress component sits on the same button_Video object as the ads Button.
            buttonAdsProgress = transform.Find("button_Video").GetComponent<ButtonAdsProgress>();

            photo_btn = transform.Find("Photo").GetComponent<Button>();

            expToLevel = StrategyGameData.Instance.levelUpConfig.expToLevelArray;

            // The common buttons get their listeners here, once per item, with no removal first.
            // Registering them again elsewhere would stack duplicate handlers.
            RegistCommonButton();
            // Chinese uses its own stamp sprite, and every other language falls back to the
            // English one.
            switch (LTLocalization.LanguageType)
            {
                case LanguageType.CN:
                    received.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/icon_recived_cn");
                    break;
                default:
                    received.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/icon_recived");
                    break;
            }
            // Resizes the stamp to the pixel size of the sprite just loaded.
            received.SetNativeSize();
        }

        /// <summary>
        /// Rebuilds the whole visual state from characterData, so it has to reset every element it
        /// may have turned on for a previous entry.
        /// </summary>
        void InitData()
        {

            profile = StrategyGameData.Instance.profile;

            // Cleared first, and turned back on below only for an unemployed ad hero whose goal
            // has been met.
            specialEffect.gameObject.SetActive(false);
            // Employed heroes show only the received stamp, and all three purchase buttons are
            // hidden.
            if (characterData.Employ)
            {
                received.gameObject.SetActive(true);
                ads.gameObject.SetActive(false);
                gold.gameObject.SetActive(false);
                silver.gameObject.SetActive(false);
            }
            else
            {
                received.gameObject.SetActive(false);
                detail.gameObject.SetActive(true);
                // Ad heroes come in two kinds: progress kept per hero in
                // characterData.AdsFinished, or a shared total kept in profile.AdsCount.
                if (characterData.fromAds)//广告获得
                {
                    ads.gameObject.SetActive(true);
                    gold.gameObject.SetActive(false);
                    silver.gameObject.SetActive(false);

                    if (characterData.adsNotAccumulate)//广告不累计
                    {
                        
                        // The per-hero style uses sprite slots 0 and 3, and the shared style below
                        // uses slots 1 and 2.
                        videoIcon.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[0];
                        video_BG.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[3];
                        // Multiplying by 1.0f forces float division. AdsFinished 2 and adsNeed 5
                        // give the text "2/5" and a fill of 0.4, where integer division would give
                        // 0.
                        buttonAdsProgress.progressText.text = characterData.AdsFinished + "/" + characterData.adsNeed;
                        buttonAdsProgress.progressBar.fillAmount = characterData.AdsFinished * 1.0f / characterData.adsNeed;
                        videoIcon.SetNativeSize();
                        
                        // Below the goal, each callback only refreshes the shop. At the goal, the
                        // callback recruits the hero.
                        if (characterData.AdsFinished < characterData.adsNeed)
                        {
                            buttonAdsProgress.Init(characterData, () =>
                            {
                                shopView.Refresh();
                            });
                        }
                        else
                        {
                            buttonAdsProgress.Init(characterData, () =>
                            {
                                // Recruits only if the backpack has room. Otherwise it opens the
                                // recruiting-slot screen and leaves Employ false.
                                if (!BuyPropConfirm.BackPackisFull())
                                {
                                    characterData.Employ = true;
                                    // With this option on, a recruit whose level is below
                                    // MissionDay gets the Exp at index MissionDay - 1. On
                                    // MissionDay 3, a hero below level 3 gets
                                    // expToLevelArray[2].exp.
                                    if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                                    {
                                        if (GetLevelByExp(characterData.Exp) < StrategyGameData.Instance.profile.MissionDay)
                                        {
                                            characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                                        }
                                    }
                                    Singleton<ContextManager>.Instance.Push(new CongratulationContext());
                                    CongratulationView.Instance.PushItem("", Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true);
                                }
                                else
                                {
                                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                                }

                                // Runs whether or not the recruit happened, so the list redraws
                                // either way.
                                shopView.Refresh();
                            });
                        }
                    }
                    else//广告累计
                    {
                        videoIcon.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[1];
                        video_BG.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[2];
                        // Shared progress reads the profile's total ad count, which every
                        // accumulating hero in this code compares against its own adsNeed.
                        buttonAdsProgress.progressText.text = StrategyGameData.Instance.profile.AdsCount + "/" + characterData.adsNeed;
                        buttonAdsProgress.progressBar.fillAmount = StrategyGameData.Instance.profile.AdsCount * 1.0f / characterData.adsNeed;
                        
                        if (StrategyGameData.Instance.profile.AdsCount < characterData.adsNeed)
                        {
                            buttonAdsProgress.Init(characterData, () =>
                            {
                                shopView.Refresh();
                            });
                        }
                        else
                        {
                            // At the goal, all listeners on the video button are replaced with the
                            // recruit handler directly, without going through
                            // buttonAdsProgress.Init.
                            buttonAdsProgress.GetComponent<Button>().onClick.RemoveAllListeners();
                            buttonAdsProgress.GetComponent<Button>().onClick.AddListener(()=>
                            {
                                if (!BuyPropConfirm.BackPackisFull())
                                {
                                    characterData.Employ = true;
                                    if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                                    {
                                        if (GetLevelByExp(characterData.Exp) < StrategyGameData.Instance.profile.MissionDay)
                                        {
                                            characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                                        }
                                    }
                                    Singleton<ContextManager>.Instance.Push(new CongratulationContext());
                                    CongratulationView.Instance.PushItem("", Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true);
                                }
                                else
                                {
                                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                                }

                                shopView.Refresh();
                            });
                        }
                    }
                }
                else if (characterData.fromSliver)//用银币获得
                {
                    ads.gameObject.SetActive(false);
                    gold.gameObject.SetActive(false);
                    silver.gameObject.SetActive(true);

                    // Appending "" turns the numeric price into text.
                    silverCoin.text = characterData.sliverNeed + "";

                    // Registered again on each InitData so the handler belongs to the entry now
                    // shown.
                    RegistSilverButton();
                }
                else if (characterData.fromGold)//用金币获得
                {
                    ads.gameObject.SetActive(false);
                    gold.gameObject.SetActive(true);
                    silver.gameObject.SetActive(false);

                    goldCoin.text = characterData.goldNeed + "";

                    RegistGoldButton();
                }
            }

            // Highlights an unemployed ad hero whose goal is reached, using the same counter that
            // drove its progress bar.
            if (characterData.fromAds && !characterData.Employ)
            {
                if (characterData.AdsFinished >= characterData.adsNeed && characterData.adsNotAccumulate)
                {
                    specialEffect.gameObject.SetActive(true);
                }
                else if (profile.AdsCount >= characterData.adsNeed && !characterData.adsNotAccumulate)
                {
                    specialEffect.gameObject.SetActive(true);
                }
            }

            nameText.text = characterData.name;
            // The list shows the full-body art, while the congratulation screen uses
            // profileSpritePath instead.
            photo.sprite = Resources.Load<Sprite>(characterData.wholeBodySpritePath);
        }

        /// <summary>
        /// Both the detail button and the photo open the same character info screen for the entry
        /// that is current at click time.
        /// </summary>
        public void RegistCommonButton()
        {
            detail.onClick.AddListener(() =>
            {
                Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(characterData));

                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
            photo_btn.onClick.AddListener(() =>
            {
                Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(characterData));

                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
        }

        public void RegistSilverButton()
        {
            // Clearing first keeps repeated InitData calls from stacking handlers on the same
            // button.
            silver.onClick.RemoveAllListeners();
            silver.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                // Re-reads the list entry at Index before use, so the handler works on the shop
                // list's current object for this slot.
                characterData = shopView.CharacterDataList[Index];
                if (!BuyPropConfirm.BackPackisFull())
                {
                    // The purchase goes through a confirmation screen. The lambda holds the
                    // recruit steps and is handed to that context along with SLIVER as the
                    // currency and a ShopContext(1).
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(characterData, GameCashType.SLIVER, new ShopContext(1), () =>
                    {
                        characterData.Employ = true;

                        if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                        {
                            if (GetLevelByExp(characterData.Exp) < StrategyGameData.Instance.profile.MissionDay)
                            {
                                characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                            }
                        }

                        Singleton<ContextManager>.Instance.Push(new CongratulationContext());
                        CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true);
                        shopView.Refresh();
                    }));
                }
                else
                {
                    // A full backpack skips the confirmation and opens the recruiting-slot screen.
                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                }
            });
        }

        /// <summary>
        /// Follows the same flow as RegistSilverButton, with GOLD as the currency.
        /// </summary>
        public void RegistGoldButton()
        {
            gold.onClick.RemoveAllListeners();
            gold.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                characterData = shopView.CharacterDataList[Index];
                if (!BuyPropConfirm.BackPackisFull())
                {
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(characterData, GameCashType.GOLD, new ShopContext(1), () =>
                    {
                        characterData.Employ = true;
                        if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                        {
                            if (GetLevelByExp(characterData.Exp) < StrategyGameData.Instance.profile.MissionDay)
                            {
                                characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                            }
                        }

                        Singleton<ContextManager>.Instance.Push(new CongratulationContext());
                        CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1,true);
                        shopView.Refresh();
                    }));
                }
                else
                {
                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                }
            });
        }

        /// <summary>
        /// The order matters: base setup first, then shopView and characterData, because InitData
        /// reads both.
        /// </summary>
        public override void Init(int index)
        {
            base.Init(index);

            shopView = ShopView.Instance;
            characterData = shopView.CharacterDataList[index];
            InitData();
        }

        /// <summary>
        /// Returns the level of the first threshold strictly above exp, scanning in array order.
        /// With thresholds 100 (level 1) and 250 (level 2), exp 99 returns 1 and exp 120 returns 2.
        /// An exp at or above every threshold returns -1.
        /// </summary>
        private int GetLevelByExp(int exp)
        {
            for (int i = 0; i < expToLevel.Length; i++)
            {
                if (exp < expToLevel[i].exp)
                {
                    return expToLevel[i].level;
                }
            }
            return -1;
        }
    }
}
