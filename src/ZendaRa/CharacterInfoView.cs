/*
 * Shows one hero's detail screen: portrait, stats, experience bar, four skill slots, biography,
 * and either recruit buttons or the actions for a hired hero. OnEnter runs Init, which finds every
 * UI node, takes the hero from CharacterInfoContext and caches the level table. It then runs
 * Refresh, which fills everything from that hero, and selects the details tab. Start registers the
 * fixed button listeners once. The silver, gold and video recruit paths all set the hero's Employ
 * flag and call Refresh again. OnResume also refreshes, so changes made while another context was
 * pushed show up on return.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace ZendaRa
{
    public class CharacterInfoView : BaseView
    {
        /// <summary>
        /// Resources path of the prefab that Refresh instantiates under skillArea for the hero's
        /// manual attack.
        /// </summary>
        private string skillViewPath = "View/HomeScene/SkillView";

        /// <summary>
        /// Resources path of the sprite shown in a skill slot whose skill id is -1.
        /// </summary>
        private string blankIconPath = "Texture/SkillProfile/icon_blank";

        /// <summary>
        /// Static handle to the live view, set in Awake and cleared in OnDestroy.
        /// </summary>
        public static CharacterInfoView Instance;

        private Button quit;
        private Transform mainPanel;
        private Text silver;
        private Text gold;
        private Button buyGold;
        private Image heroType;
        private Text heroName;
        private Image heroPhoto;
        private Image feature1;
        private Image feature2;
        private Image feature3;
        private Image feature4;

        private Button feature1Button;
        private Button feature2Button;
        private Button feature3Button;
        private Button feature4Button;

        private Text range;
        private Text quality;
        private Text ATK;
        private Text HP;

        private Button details;
        private Button biography;

        private GameObject bg_details;
        private GameObject bg_story;

        private Text level;
        private Image expBar;

        private ButtonAdsProgress buttonAdsProgress;

        private Button btn_Silver;
        private Button btn_Gold;
        private Button btn_Video;

        private Button skillReplace;

        private Transform skillArea;

        private Text nameText;
        private Text story;

        private Text silverCost;
        private Text goldCost;

        private Image feature1Level;
        private Image feature2Level;
        private Image feature3Level;
        private Image feature4Level;

        private GameObject featureDetail;
        private Image featureIcon;
        private Text featureName;
        private Text featureTime;
        private Text featureDescribe;
        private Button featureMask;
        private GameObject toneUp;
        private GameObject toneDown;

        private Button fire;

        private Image featureLevel;

        private Image videoIcon;

        /// <summary>
        /// The hero being shown. Init replaces it on every OnEnter. The listeners read this field
        /// when clicked, not when registered, so they always act on the current hero.
        /// </summary>
        private CharacterData characterData;

        /// <summary>
        /// Created anew only in Init. Refresh appends one SkillView per call when the hero has a
        /// manual attack.
        /// </summary>
        private List<SkillView> skillViewList;

        /// <summary>
        /// Level table indexed by zero-based level. Refresh treats each entry's exp as the total
        /// experience at which that level ends.
        /// </summary>
        private ExpToLevel[] expToLevel;

        /// <summary>
        /// Level badge sprites indexed by skill level minus one, so a level 1 skill uses index 0.
        /// </summary>
        private Sprite[] romaLevelSprite;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// RegistButton reads quit, details and other fields that only Init assigns. It therefore
        /// depends on OnEnter having run before Unity calls Start.
        /// </summary>
        void Start()
        {
            RegistButton();
        }

        /// <summary>
        /// Looks up every child by a fixed hierarchy path. A renamed or moved node makes Find
        /// return null, and the following GetComponent call then throws.
        /// </summary>
        void Init()
        {
            mainPanel = transform.Find("MainPanel");

            quit = transform.Find("Quit").GetComponent<Button>();
            silver = transform.Find("Silver/Text").GetComponent<Text>();
            gold = transform.Find("Gold/Text").GetComponent<Text>();
            buyGold = transform.Find("Gold/Button").GetComponent<Button>();

            heroType = mainPanel.Find("BG_Hero/NameArea/Type").GetComponent<Image>();
            heroName = mainPanel.Find("BG_Hero/NameArea/Name").GetComponent<Text>();
            heroPhoto = mainPanel.Find("BG_Hero/Photo").GetComponent<Image>();
            feature1 = mainPanel.Find("BG_Details/BG/Feature1").GetComponent<Image>();
            feature2 = mainPanel.Find("BG_Details/BG/Feature2").GetComponent<Image>();
            feature3 = mainPanel.Find("BG_Details/BG/Feature3").GetComponent<Image>();
            feature4 = mainPanel.Find("BG_Details/BG/Feature4").GetComponent<Image>();

            feature1Button = feature1.GetComponent<Button>();
            feature2Button = feature2.GetComponent<Button>();
            feature3Button = feature3.GetComponent<Button>();
            feature4Button = feature4.GetComponent<Button>();

            range = mainPanel.Find("BG_Hero/Property/Range").GetComponent<Text>();
            quality = mainPanel.Find("BG_Hero/Property/Quality").GetComponent<Text>();
            ATK = mainPanel.Find("BG_Hero/Property/ATK").GetComponent<Text>();
            HP = mainPanel.Find("BG_Hero/Property/HP").GetComponent<Text>();

            details = mainPanel.Find("Detail").GetComponent<Button>();
            biography = mainPanel.Find("Story").GetComponent<Button>();

            bg_details = mainPanel.Find("BG_Details").gameObject;
            bg_story = mainPanel.Find("BG_Story").gameObject;

            level = mainPanel.Find("BG_Hero/Property/LevelArea/Lv").GetComponent<Text>();
            videoIcon = mainPanel.Find("BG_Details/LinearLayout/Video/Icon").GetComponent<Image>();
            expBar = mainPanel.Find("BG_Hero/Property/LevelArea/ExpBar/ExpBarUp").GetComponent<Image>();

            btn_Silver = mainPanel.Find("BG_Details/LinearLayout/Silver").GetComponent<Button>();
            btn_Gold = mainPanel.Find("BG_Details/LinearLayout/Gold").GetComponent<Button>();
            btn_Video = mainPanel.Find("BG_Details/LinearLayout/Video").GetComponent<Button>();
            skillReplace = mainPanel.Find("BG_Details/SkillReplace").GetComponent<Button>();
            fire = mainPanel.Find("BG_Details/Fire").GetComponent<Button>();

            silverCost = mainPanel.Find("BG_Details/LinearLayout/Silver/Price").GetComponent<Text>();
            goldCost = mainPanel.Find("BG_Details/LinearLayout/Gold/Price").GetComponent<Text>();
            buttonAdsProgress = mainPanel.Find("BG_Details/LinearLayout/Video").GetComponent<ButtonAdsProgress>();

            skillArea = mainPanel.Find("BG_Details/SkillArea");

            nameText = mainPanel.Find("BG_Story/Name").GetComponent<Text>();
            story = mainPanel.Find("BG_Story/Story").GetComponent<Text>();

            feature1Level = mainPanel.Find("BG_Details/BG/Feature1/RomaLevel").GetComponent<Image>();
            feature2Level = mainPanel.Find("BG_Details/BG/Feature2/RomaLevel").GetComponent<Image>();
            feature3Level = mainPanel.Find("BG_Details/BG/Feature3/RomaLevel").GetComponent<Image>();
            feature4Level = mainPanel.Find("BG_Details/BG/Feature4/RomaLevel").GetComponent<Image>();

            featureDetail = mainPanel.Find("FeatureDetail").gameObject;
            featureIcon = mainPanel.Find("FeatureDetail/Icon").GetComponent<Image>();
            featureName = mainPanel.Find("FeatureDetail/Name").GetComponent<Text>();
            featureTime = mainPanel.Find("FeatureDetail/Time").GetComponent<Text>();
            featureDescribe = mainPanel.Find("FeatureDetail/Detail").GetComponent<Text>();
            featureMask = mainPanel.Find("FeatureDetail/Mask").GetComponent<Button>();
            toneUp = mainPanel.Find("FeatureDetail/Tone/ToneUp").gameObject;
            toneDown = mainPanel.Find("FeatureDetail/Tone/ToneDown").gameObject;

            featureLevel = mainPanel.Find("FeatureDetail/Icon/Level").GetComponent<Image>();

            skillViewList = new List<SkillView>();
            characterData = CharacterInfoContext.Instance.characterData;

            expToLevel = StrategyGameData.Instance.levelUpConfig.expToLevelArray;
            romaLevelSprite = ZendaRaData.Instance.UISpriteArray.skillLevelSpriteArray;

            // Scales the panel linearly with device aspect. At aspect 1.78 the scale is 1, and at
            // 1.33 it is 1 - 0.1 * 0.45 / 0.45 = 0.9.
            float scale = 1 - (1 - 0.9f) * (1.78f - Utility.DeviceAspect) / 0.45f;
            mainPanel.localScale = new Vector3(scale, scale, 1);
            // Moves the quit button with the same aspect term. At 1.78 it sits at x = -625, and at
            // 1.33 at -625 + 171 = -454.
            var quitX = -625 - (-171 * (1.78f - Utility.DeviceAspect) / 0.45f);
            quit.transform.localPosition = new Vector2(quitX, quit.transform.localPosition.y);

        }


        /// <summary>
        /// Rebuilds every data-driven part of the screen from characterData. It is called on enter,
        /// on resume, and after each successful recruit, so it must be safe to repeat.
        /// </summary>
        public void Refresh()
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every old skill view is removed.
            for (int i = 0; i < skillArea.childCount; i++)
            {
                Destroy(skillArea.GetChild(i).gameObject);
            }

            GameObject skillViewPrefab = Resources.Load(skillViewPath) as GameObject;

            // A ManualAttackID of -1 means no manual attack, so no skill view is created.
            // Otherwise the id indexes attackDataArray directly.
            if (characterData.ManualAttackID != -1)
            {
                GameObject skillView = GameObject.Instantiate(skillViewPrefab, Vector3.zero, Quaternion.identity);
                skillView.transform.SetParent(skillArea);
                skillView.transform.localScale = Vector3.one;
                skillView.GetComponent<SkillView>().Init(StrategyGameData.Instance.attackDataArray[characterData.ManualAttackID]);
                skillViewList.Add(skillView.GetComponent<SkillView>());
            }

            // Closes any open skill popup, because the listeners behind it are about to be
            // replaced.
            featureDetail.SetActive(false);

            // Clears old slot listeners first. Without this, each Refresh would add another copy
            // and one click would run the popup code several times.
            feature1Button.onClick.RemoveAllListeners();
            feature2Button.onClick.RemoveAllListeners();
            feature3Button.onClick.RemoveAllListeners();
            feature4Button.onClick.RemoveAllListeners();

            Skill[] skillDataArray = StrategyGameData.Instance.skillArray;

            // The new Sprite here only supplies the Sprite type to Resources.Load. The loaded
            // asset replaces it.
            Sprite blankIcon = new Sprite();
            blankIcon = Resources.Load(blankIconPath, blankIcon.GetType()) as Sprite;

            Sprite loadIcon = new Sprite();
            // Skill0 to Skill3 are indexes into skillArray, and -1 marks an empty slot. The four
            // blocks below are the same apart from the slot they fill.
            if (characterData.Skill0 != -1)
            {
                loadIcon = Resources.Load(skillDataArray[characterData.Skill0].resourcePath, loadIcon.GetType()) as Sprite;
                feature1.sprite = loadIcon;
                feature1Level.gameObject.SetActive(true);
                // Picks the badge by skill level minus one. For example, a level 3 skill shows
                // romaLevelSprite[2].
                feature1Level.sprite = romaLevelSprite[skillDataArray[characterData.Skill0].level - 1];
                feature1Level.SetNativeSize();

                // Fills the shared popup for this slot. The popup reuses the slot's icon and badge
                // sprites, so it always matches what the slot shows.
                feature1Button.onClick.AddListener(delegate ()
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    featureDetail.SetActive(true);
                    featureIcon.sprite = feature1.sprite;
                    // Localization keys are built from the skill index as plain numbers. Skill
                    // index 5 gives name key "127" and, two lines below, description key "197".
                    featureName.text = LTLocalization.GetText((characterData.Skill0 + 122) + string.Empty);
                    featureLevel.sprite = feature1Level.sprite;
                    featureLevel.SetNativeSize();
                    // Shows either the up or the down marker, depending on the skill's toneUp
                    // flag.
                    ShowToneUpOrToneDown(skillDataArray[characterData.Skill0]);
                    featureDescribe.text = LTLocalization.GetText((characterData.Skill0 + 192) + string.Empty);
                });
            }
            else
            {
                // Empty slot: shows the blank icon and hides the badge. No listener is added, so
                // clicking does nothing.
                feature1.sprite = blankIcon;
                feature1Level.gameObject.SetActive(false);
            }

            if (characterData.Skill1 != -1)
            {
                loadIcon = Resources.Load(skillDataArray[characterData.Skill1].resourcePath, loadIcon.GetType()) as Sprite;
                feature2.sprite = loadIcon;
                feature2Level.gameObject.SetActive(true);
                feature2Level.sprite = romaLevelSprite[skillDataArray[characterData.Skill1].level - 1];
                feature2Level.SetNativeSize();

                feature2Button.onClick.AddListener(delegate ()
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    featureDetail.SetActive(true);
                    featureIcon.sprite = feature2.sprite;
                    featureName.text = LTLocalization.GetText((characterData.Skill1 + 122) + string.Empty);
                    featureLevel.sprite = feature2Level.sprite;
                    featureLevel.SetNativeSize();
                    ShowToneUpOrToneDown(skillDataArray[characterData.Skill1]);
                    featureDescribe.text = LTLocalization.GetText((characterData.Skill1 + 192) + string.Empty);
                });
            }
            else
            {
                feature2.sprite = blankIcon;
                feature2Level.gameObject.SetActive(false);
            }

            if (characterData.Skill2 != -1)
            {
                loadIcon = Resources.Load(skillDataArray[characterData.Skill2].resourcePath, loadIcon.GetType()) as Sprite;
                feature3.sprite = loadIcon;
                feature3Level.gameObject.SetActive(true);
                feature3Level.sprite = romaLevelSprite[skillDataArray[characterData.Skill2].level - 1];
                feature3Level.SetNativeSize();

                feature3Button.onClick.AddListener(delegate ()
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    featureDetail.SetActive(true);
                    featureIcon.sprite = feature3.sprite;
                    featureName.text = LTLocalization.GetText((characterData.Skill2 + 122) + string.Empty);
                    featureLevel.sprite = feature3Level.sprite;
                    featureLevel.SetNativeSize();
                    ShowToneUpOrToneDown(skillDataArray[characterData.Skill2]);
                    featureDescribe.text = LTLocalization.GetText((characterData.Skill2 + 192) + string.Empty);
                });
            }
            else
            {
                feature3.sprite = blankIcon;
                feature3Level.gameObject.SetActive(false);
            }

            if (characterData.Skill3 != -1)
            {
				loadIcon = Resources.Load(skillDataArray[characterData.Skill3].resourcePath, loadIcon.GetType()) as Sprite;
                feature4.sprite = loadIcon;
                feature4Level.gameObject.SetActive(true);
                feature4Level.sprite = romaLevelSprite[skillDataArray[characterData.Skill3].level - 1];
                feature4Level.SetNativeSize();

                feature4Button.onClick.AddListener(delegate ()
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    featureDetail.SetActive(true);
                    featureIcon.sprite = feature4.sprite;
                    featureName.text = LTLocalization.GetText((characterData.Skill3 + 122) + string.Empty);
                    featureLevel.sprite = feature4Level.sprite;
                    featureLevel.SetNativeSize();
                    ShowToneUpOrToneDown(skillDataArray[characterData.Skill3]);
                    featureDescribe.text = LTLocalization.GetText((characterData.Skill3 + 192) + string.Empty);
                });
            }
            else
            {
                feature4.sprite = blankIcon;
                feature4Level.gameObject.SetActive(false);
            }

            // Range is the larger maxDistance of the attacks the hero has. A normal attack of 3
            // and an energy attack of 5 show "5". With only one of them, that one's distance is
            // shown; with neither, "0".
            if (characterData.NormalAttackID > -1 && characterData.EnergyAttackID > -1)
            {
                BasicAttackData normalAttackData = StrategyGameData.Instance.attackDataArray[characterData.NormalAttackID];
                BasicAttackData energyAttackData = StrategyGameData.Instance.attackDataArray[characterData.EnergyAttackID];
                range.text = Mathf.Max(normalAttackData.maxDistance, energyAttackData.maxDistance) + string.Empty;
            }
            else if (characterData.NormalAttackID == -1 && characterData.EnergyAttackID > -1)
            {
                BasicAttackData energyAttackData = StrategyGameData.Instance.attackDataArray[characterData.EnergyAttackID];
                range.text = energyAttackData.maxDistance + string.Empty;
            }
            else if (characterData.EnergyAttackID == -1 && characterData.NormalAttackID > -1)
            {
                BasicAttackData normalAttackData = StrategyGameData.Instance.attackDataArray[characterData.NormalAttackID];
                range.text = normalAttackData.maxDistance + string.Empty;
            }
            else
            {
                range.text = "0";
            }

            // heroLevel is cast to int and shown one-based. The next stats are floored so they
            // display as whole numbers.
            quality.text = ((int)characterData.heroLevel + 1) + string.Empty;
            ATK.text = (Mathf.Floor(characterData.AttackValue)) + string.Empty;
            HP.text = (Mathf.Floor(characterData.MaxBlood)) + string.Empty;

            heroType.sprite = ZendaRaData.Instance.UISpriteArray.heroTypeSpriteArray[(int)characterData.heroType];
            heroName.text = characterData.name;
            // Level is stored zero-based and shown plus one, so Level 0 displays "1".
            level.text = (characterData.Level + 1) + string.Empty;

            int currentExp;
            int nextLevelExp;

            // At level 0 there is no previous threshold, so progress counts from zero.
            if (characterData.Level == 0)
            {
                currentExp = characterData.Exp;
                nextLevelExp = expToLevel[characterData.Level].exp;
            }
            else
            {
                // Both values are taken relative to the previous level's threshold. With
                // thresholds 100 and 250, Level 1 and Exp 160 give (160 - 100) / (250 - 100) =
                // 0.4.
                currentExp = characterData.Exp - expToLevel[characterData.Level - 1].exp;
                nextLevelExp = expToLevel[characterData.Level].exp - expToLevel[characterData.Level-1].exp;
            }

            // The cast to float avoids integer division, which would truncate every partial fill
            // to 0.
            expBar.fillAmount =(float)(currentExp) / nextLevelExp;
            nameText.text = characterData.name;
            heroPhoto.sprite = Resources.Load<Sprite>(characterData.wholeBodySpritePath);
            story.text =LTLocalization.GetText( characterData.BiagraphyKey);
            // Only English changes the biography font size here. Other languages keep whatever
            // size the Text already has.
            if (LTLocalization.LanguageType == LanguageType.ENGLISH)
            {
                story.fontSize = 20;
            }

            // A hired hero gets the skill replace and fire actions. An unhired one gets the
            // recruit buttons instead.
            if (characterData.Employ)
            {

                btn_Silver.gameObject.SetActive(false);
                btn_Gold.gameObject.SetActive(false);
                btn_Video.gameObject.SetActive(false);
                skillReplace.gameObject.SetActive(true);
                fire.gameObject.SetActive(true);
            }
            else
            {
                // All three recruit buttons are first shown, then each is hidden unless the hero's
                // matching fromGold, fromSliver or fromAds flag offers that way of paying.
                btn_Silver.gameObject.SetActive(true);
                btn_Gold.gameObject.SetActive(true);
                btn_Video.gameObject.SetActive(true);
                skillReplace.gameObject.SetActive(false);
                fire.gameObject.SetActive(false);
                if (characterData.fromGold)
                {
                    goldCost.text = characterData.goldNeed + string.Empty;
                    btn_Gold.gameObject.SetActive(true);
                }
                else
                {
                    btn_Gold.gameObject.SetActive(false);
                }

                if (characterData.fromSliver)
                {
                    silverCost.text = characterData.sliverNeed + string.Empty;
                    btn_Silver.gameObject.SetActive(true);
                }
                else
                {
                    btn_Silver.gameObject.SetActive(false);
                }

                if (characterData.fromAds)
                {

                    btn_Video.gameObject.SetActive(true);
                    // Non-accumulating ad recruits use the first video sprite. Otherwise the icon
                    // keeps its current sprite.
                    if (characterData.adsNotAccumulate)
                        videoIcon.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[0];
                    // The callback passed to ButtonAdsProgress first updates its progress display
                    // and then checks whether enough ads have been watched to hire.
                    buttonAdsProgress.Init(characterData, delegate ()
                    {
                        buttonAdsProgress.Refresh();
                        // Accumulating mode counts the profile-wide AdsCount. Non-accumulating
                        // mode counts only this hero's AdsFinished. Both are compared with
                        // adsNeed.
                        if (!characterData.adsNotAccumulate)
                        {
                            if (StrategyGameData.Instance.profile.AdsCount >= characterData.adsNeed)
                            {
                                // With a full backpack the hero is not hired and
                                // RecruitingSlotContext opens instead. Refresh still runs
                                // afterwards.
                                if (!BuyPropConfirm.BackPackisFull())
                                {
                                    characterData.Employ = true;
                                    Singleton<ContextManager>.Instance.Push(new CongratulationContext());

                                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true, null);

                                }
                                else
                                {
                                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                                }

                                // Refreshing swaps the recruit buttons for the hired hero's
                                // actions once Employ has been set.
                                Refresh();
                            }
                        }
                        else
                        {

                            if (characterData.AdsFinished >= characterData.adsNeed)
                            {
                                if (!BuyPropConfirm.BackPackisFull())
                                {
                                    characterData.Employ = true;
                                    Singleton<ContextManager>.Instance.Push(new CongratulationContext());

                                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true, null);

                                }
                                else
                                {
                                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                                }

                                Refresh();
                            }

                        }

                    });
                    buttonAdsProgress.Refresh();
                }
                else
                {

                    btn_Video.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Exactly one of the two markers is active after each call, chosen by the skill's toneUp
        /// flag.
        /// </summary>
        private void ShowToneUpOrToneDown(Skill skill)
        {
            if (skill.toneUp)
            {
                toneUp.SetActive(true);
                toneDown.SetActive(false);
            }
            else
            {
                toneUp.SetActive(false);
                toneDown.SetActive(true);
            }
        }

        /// <summary>
        /// Registers listeners that do not depend on the hero's data. Unlike the skill slots, these
        /// are added once and never removed.
        /// </summary>
        void RegistButton()
        {
            quit.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Pops this context. OnExit then hides the view.
                Singleton<ContextManager>.Instance.Pop();
            });

            details.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ShowTab(0);
            });

            biography.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ShowTab(1);
            });

            buyGold.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new ShopContext(1));
            });

            btn_Silver.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                // A full backpack sends the player to RecruitingSlotContext before any purchase is
                // offered.
                if (BuyPropConfirm.BackPackisFull())
                {
                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                }
                else
                {

                    // The confirm context receives the hero, the currency and a ShopContext. The
                    // delegate holds the steps to take if that context invokes it.
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(characterData, GameCashType.SLIVER, new ShopContext(1), delegate()
                    {
                            characterData.Employ = true;
                            HomeSceneMainMenuView.Instance.isEmployed = true;

                        // With HaveNewRecruitSameEXP on, a recruit whose level from GetLevelByExp
                        // is below MissionDay gets its Exp raised to the threshold at index
                        // MissionDay - 1. For example, MissionDay 3 uses expToLevelArray[2].
                        if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                        {
                            if (GetLevelByExp(characterData.Exp)<StrategyGameData.Instance.profile.MissionDay)
                            {
                                characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                            }
                            
                        }
                        
                        // The congratulation context is pushed before PushItem because PushItem
                        // goes through CongratulationView.Instance.
                        Singleton<ContextManager>.Instance.Push(new CongratulationContext());

                        CongratulationView.Instance.PushItem(characterData.name, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true, null);
                        // Refreshes so the screen shows the hero as hired.
                        Refresh();
                    }));
                }
            });

            btn_Gold.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                if (BuyPropConfirm.BackPackisFull())
                {
                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                }
                else
                {

                    // Same flow as the silver button, but paid with gold.
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(characterData, GameCashType.GOLD, new ShopContext(1), delegate ()
                    {
                            characterData.Employ = true;
                            HomeSceneMainMenuView.Instance.isEmployed = true;

                        if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
                        {
                            if (GetLevelByExp(characterData.Exp) < StrategyGameData.Instance.profile.MissionDay)
                            {
                                characterData.Exp = StrategyGameData.Instance.levelUpConfig.expToLevelArray[StrategyGameData.Instance.profile.MissionDay - 1].exp;
                            }
                        }

                        Singleton<ContextManager>.Instance.Push(new CongratulationContext());

                        CongratulationView.Instance.PushItem(characterData.name, Resources.Load<Sprite>(characterData.profileSpritePath), (int)characterData.heroLevel, 1, true, null);






                        Refresh();
                    }));
                }
            });

            // Shown only for hired heroes. It opens skill replacement for the current hero, and
            // Refresh on resume shows the result.
            skillReplace.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new SkillReplaceContext(characterData));
            });

            fire.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new HeroFirePopupContext(characterData));
            });

            // Tapping the mask closes the skill popup opened by a slot click.
            featureMask.onClick.AddListener(delegate ()
            {
                featureDetail.SetActive(false);
            });

        }

        /// <summary>
        /// Index 0 shows details and 1 shows the biography. The selected tab's button gets
        /// shopSpriteArray[10] and the other gets [11]. Any other index changes nothing.
        /// </summary>
        public void ShowTab(int tabIndex)
        {
            DisplayUISprite uiSprite = ZendaRaData.Instance.UISpriteArray;
            if (tabIndex == 0)
            {
                bg_details.SetActive(true);
                bg_story.SetActive(false);
                details.GetComponent<Image>().sprite = uiSprite.shopSpriteArray[10];
                biography.GetComponent<Image>().sprite = uiSprite.shopSpriteArray[11];
            }

            if (tabIndex == 1)
            {
                bg_details.SetActive(false);
                bg_story.SetActive(true);
                details.GetComponent<Image>().sprite = uiSprite.shopSpriteArray[11];
                biography.GetComponent<Image>().sprite = uiSprite.shopSpriteArray[10];
            }
        }

        /// <summary>
        /// Init must run before Refresh, because Refresh uses the fields and the hero that Init
        /// sets.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            Init();
            Refresh();
            ShowTab(0);
        }

        /// <summary>
        /// Returns the level of the first table entry whose exp threshold is above exp. It returns
        /// -1 when exp reaches or passes every threshold.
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

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// A pushed context hides this view. OnResume shows it again and refreshes.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            gameObject.SetActive(false);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
            Refresh();
        }
    }
}
