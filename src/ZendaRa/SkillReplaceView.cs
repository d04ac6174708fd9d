/*
 * Drives the skill replace screen for one hero at a time. Init takes the hero from
 * SkillReplaceContext, or the first employed hero, builds four slot icons and places the scrolling
 * skill strip on the current slot's skill. RefreshButton shows either the replace or the unlock
 * button group, depending on whether the slot holds a skill, and wires silver, gold and ad
 * payments from the per-level config. Every paid path runs the same roll: pick a random skill id
 * from SkillReplace's list, write it into the slot, count an achievement, then StartScroll
 * animates the strip to that entry and rebuilds buttons and icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

namespace ZendaRa
{
    public class SkillReplaceView : BaseView
    {
        /// <summary>
        /// Static handle set in InitOnce and cleared in OnDestroy, so it is null while no view
        /// exists.
        /// </summary>
        public static SkillReplaceView Instance;

        /// <summary>
        /// UI动画时间
        /// </summary>
        private float unLockAnimationTime = 0.8f;
        private string blankIconPath = "Texture/SkillProfile/icon_blank";

        /// <summary>
        /// 界面按钮
        /// </summary>
        public GameObject unLockButtons;
        /// <summary>
        /// Shown when the selected slot already holds a skill; unLockButtons is shown instead when
        /// the slot is empty, see RefreshButton.
        /// </summary>
        public GameObject replaceButtons;

        /// <summary>
        /// Ids of the heroes in the player's current team, read in InitOnce and again in Init;
        /// isInTeam scans it.
        /// </summary>
        private int[] currentTeam;
        private Transform featureArea_Top;

        /// <summary>
        /// Each button object is fetched twice, once into these fields and once into the matching
        /// *_btn field; the Video objects are read here as ButtonAdsProgress, which takes the ad
        /// config row and callback.
        /// </summary>
        private Button silver_replace;
        private Button gold_replace;
        private ButtonAdsProgress ads_replace;

        private Button silver_unlock;
        private Button gold_unlock;
        private ButtonAdsProgress ads_unlock;

        private Button silver_replace_btn;
        private Button gold_replace_btn;
        private Button ads_replace_btn;

        private Button silver_unlock_btn;
        private Button gold_unlock_btn;
        private Button ads_unlock_btn;

        private Button quit;
        private Button help;

        /// <summary>
        /// Loop scroll listing the employed heroes; its totalCount is set in GetAllUnLockHero.
        /// </summary>
        private LoopHorizontalScrollRect heroScrollRect;
        /// <summary>
        /// Strip of replaceable skills; SetScrollLocation sizes and positions it and StartScroll
        /// animates it to the rolled entry.
        /// </summary>
        private ScrollPanel scrollPanel;
        /// <summary>
        /// Enabled when a roll starts, and disabled again in the scroll callback and in Init.
        /// </summary>
        private Image scrollMask;
        /// <summary>
        /// Shown over the strip while the selected slot is empty.
        /// </summary>
        private GameObject lockIcon;

        private Text silver_replace_Text;
        private Text gold_replace_Text;
        private Text silver_unlock_Text;
        private Text gold_unlock_Text;
        private Image videoIcon_replace;
        private Image videoIcon_unlock;
        public Image photo;
        public GameObject combat;
        /// <summary>
        /// Unlock effect shown for unLockAnimationTime seconds before the strip scrolls, only when
        /// the slot was empty.
        /// </summary>
        private GameObject UI_Unlock;

        private Image Video_BG_replace;
        private Image Video_BG_unlock;

        /// <summary>
        /// 可以解锁的英雄列表
        /// </summary>
        private List<CharacterData> unLockCharacterList;
        /// <summary>
        /// Scratch lists rebuilt by GetAllUnLockHero and merged into unLockCharacterList, team
        /// members first.
        /// </summary>
        private List<CharacterData> inTeamCharacterList;
        private List<CharacterData> outTeamCharacterList;
        /// <summary>
        /// 当前英雄
        /// </summary>
        public CharacterData characterData;
        /// <summary>
        /// Holds the current character's id, or 0 when Init falls back to the first hero in the
        /// list.
        /// </summary>
        public int previousCharacterBoxIndex;

        /// <summary>
        /// 技能替换和解锁存档信息
        /// </summary>
        private SkillReplaceData[] skillReplaceArray;
        /// <summary>
        /// Indexed, like skillReplaceArray, by the hero's heroLevel cast to int; holds the cost of
        /// unlocking an empty slot.
        /// </summary>
        private ZendaRaObject[] skillUnLockArray;
        /// <summary>
        /// 技能列表
        /// </summary>
        private Skill[] skillArray;

        /// <summary>
        /// Config rows for the current hero's level, reassigned on every RefreshButton call; the
        /// button handlers read these fields when clicked.
        /// </summary>
        private SkillReplaceData replaceData;
        private ZendaRaObject unlockData;

        /// <summary>
        /// //技能替换管理
        /// </summary>
        public SkillReplace skillReplace;
        //可选择的技能列表
        private List<FeatureIcon> featureList;
        /// <summary>
        /// The same list object as skillReplace.SkillReplaceIdList, holding skill ids that also
        /// serve as indexes into skillArray.
        /// </summary>
        public List<int> skillReplaceIdList;
        /// <summary>
        /// Skill in the selected slot, or null when the slot is empty; this null check chooses
        /// between replace and unlock mode throughout the class.
        /// </summary>
        public Skill currentFeature;
        /// <summary>
        /// Selected slot, 0 to 3; SetCurrentCharacter and Init reset it to 0.
        /// </summary>
        public int currentSlotIndex;

        //获取到的技能
        private int newFeatureIndex;
        /// <summary>
        /// Set together by SelectNewFeature: newFeatureIndex is the rolled skill id and this is its
        /// position in skillReplaceIdList, which StartScroll passes to DoScroll as the target.
        /// </summary>
        private int newFeatureInListIndex;

        //生成技能插槽预制体的对应路径
        private int featureSlotCount = 4;
        /// <summary>
        /// Pool key for the slot icons; RefreshAllFeature draws featureSlotCount of them, matching
        /// the four slots ChangeFeature can write.
        /// </summary>
        private string featurePrefabPath = "View/HomeScene/FeatureIcon";

        /// <summary>
        /// Defers SetScrollLocation by one frame; Init starts it by name after setting up the slot
        /// state.
        /// </summary>
        private IEnumerator InitScrollPanel()
        {
            yield return null;
            SetScrollLocation();
        }

        /// <summary>
        /// Plays the result of a roll. It checks currentFeature before its first yield, while the
        /// callers have not yet stored the new skill, so null here still means the slot was empty
        /// and the unlock effect plays first. DoScroll then moves left to newFeatureInListIndex,
        /// and its callback opens the congratulation popup with the new skill's icon, hides the
        /// mask and rebuilds buttons and slot icons.
        /// </summary>
        private IEnumerator StartScroll()
        {
            if (currentFeature == null)
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Unlock);
                UI_Unlock.SetActive(true);
                yield return new WaitForSeconds(unLockAnimationTime);
            }
            UI_Unlock.SetActive(false);
            lockIcon.SetActive(false);
            scrollPanel.DoScroll((i) =>
            {
                Singleton<ContextManager>.Instance.Push(new CongratulationContext());
                Sprite icon = Resources.Load<Sprite>(skillArray[newFeatureIndex].resourcePath); 
                CongratulationView.Instance.PushItem((newFeatureIndex + 122).ToString(), icon);
                scrollMask.enabled = false;
                RefreshButton();
                RefreshAllFeature();
            }, Direction.Left, newFeatureInListIndex);
            StopCoroutine("StartScroll");
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Runs once: creates the lists and SkillReplace, loads config, finds the UI elements by
        /// their paths under this transform, scales the layout to the screen aspect, wires Quit and
        /// Help, and ends with Init.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            Instance = this;
            unLockCharacterList = new List<CharacterData>();
            inTeamCharacterList = new List<CharacterData>();
            outTeamCharacterList = new List<CharacterData>();
            featureList = new List<FeatureIcon>();
            skillReplace = new SkillReplace();
            currentTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
            skillArray = StrategyGameData.Instance.skillArray;
            SkillReplaceConfig skillConfig = StrategyGameData.Instance.skillReplaceConfig;
            skillReplaceArray = skillConfig.skillReplaceDataArray;
            skillUnLockArray = skillConfig.herolevelSkillSlotUnlockObject;
            skillReplaceIdList = skillReplace.SkillReplaceIdList;

            heroScrollRect = transform.Find("BG/DownArea/scrollrect").GetComponent<LoopHorizontalScrollRect>();
            // 中间上方栏
            Transform BG = this.transform.Find("BG/BG");
            Transform BGG = this.transform.Find("BG/BG/BG");
            unLockButtons = BGG.Find("ButtonArea_UnLock").gameObject;
            replaceButtons = BGG.Find("ButtonArea_Replace").gameObject;
            featureArea_Top = BG.Find("FeatureBG/FeatureArea");
            silver_replace = BGG.Find("ButtonArea_Replace/Silver").GetComponent<Button>();
            gold_replace = BGG.Find("ButtonArea_Replace/Gold").GetComponent<Button>();
            ads_replace = BGG.Find("ButtonArea_Replace/Video").GetComponent<ButtonAdsProgress>();
            silver_unlock = BGG.Find("ButtonArea_UnLock/Silver").GetComponent<Button>();
            gold_unlock = BGG.Find("ButtonArea_UnLock/Gold").GetComponent<Button>();
            ads_unlock = BGG.Find("ButtonArea_UnLock/Video").GetComponent<ButtonAdsProgress>();
            silver_replace_btn = BGG.Find("ButtonArea_Replace/Silver").GetComponent<Button>();
            gold_replace_btn = BGG.Find("ButtonArea_Replace/Gold").GetComponent<Button>();
            ads_replace_btn = BGG.Find("ButtonArea_Replace/Video").GetComponent<Button>();
            silver_unlock_btn = BGG.Find("ButtonArea_UnLock/Silver").GetComponent<Button>();
            gold_unlock_btn = BGG.Find("ButtonArea_UnLock/Gold").GetComponent<Button>();
            ads_unlock_btn = BGG.Find("ButtonArea_UnLock/Video").GetComponent<Button>();

            silver_replace_Text = silver_replace.transform.Find("Coin").GetComponent<Text>();
            gold_replace_Text = gold_replace.transform.Find("Coin").GetComponent<Text>();
            silver_unlock_Text = silver_unlock.transform.Find("Coin").GetComponent<Text>();
            gold_unlock_Text = gold_unlock.transform.Find("Coin").GetComponent<Text>();

            quit = transform.Find("Quit").GetComponent<Button>();
            help = transform.Find("Help").GetComponent<Button>();

            scrollPanel = this.transform.Find("ScrollMask/ImageMask/ScrollPanel").GetComponent<ScrollPanel>();
            scrollMask = this.transform.Find("ScrollMask").GetComponent<Image>();
            lockIcon = this.transform.Find("ScrollMask/Box_Choose/Lock").gameObject;

            videoIcon_replace = BGG.Find("ButtonArea_Replace/Video/Icon").GetComponent<Image>();
            videoIcon_unlock = BGG.Find("ButtonArea_UnLock/Video/Icon").GetComponent<Image>();
            photo = transform.Find("BG/BG/Photo/Photo").GetComponent<Image>();
            combat = transform.Find("BG/BG/Photo/Combat").gameObject;
            UI_Unlock = this.transform.Find("ScrollMask/Box_Choose/Lock/UI_Unlock").gameObject;

            Video_BG_replace = BGG.Find("ButtonArea_Replace/Video/Video_BG").GetComponent<Image>();
            Video_BG_unlock = BGG.Find("ButtonArea_UnLock/Video/Video_BG").GetComponent<Image>();

            Transform background = transform.Find("BG");
            // Scale shrinks linearly as the aspect drops below 1.78: at 1.78 it is 1.0, and at
            // 1.33 it is 1 - 0.45 * 0.12 / 0.45 = 0.88.
            float scale = 1.0f - (1.78f - Utility.DeviceAspect) * 0.12f / 0.45f;
            scrollMask.transform.localScale = new Vector3(scale, scale, 1f);
            background.localScale = new Vector3(scale, scale, 1f);
            // Quit and Help move inward by up to 176 units over the same aspect range: at 1.78
            // they sit at -630 and 630, at 1.33 at -454 and 454.
            float quitX = -630f - (-176f) * (1.78f - Utility.DeviceAspect) / 0.45f;
            quit.transform.localPosition = new Vector2(quitX, quit.transform.localPosition.y);
            float helpX = 630f - 176f * (1.78f - Utility.DeviceAspect) / 0.45f;
            help.transform.localPosition = new Vector2(helpX, help.transform.localPosition.y);

            quit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Quit leaves the screen by popping this context from ContextManager.
                Singleton<ContextManager>.Instance.Pop();
            });
            help.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                Singleton<ContextManager>.Instance.Push(new SkillReplaceHelpContext());
            });

            Init();
        }

        #region public method

        /// <summary>
        /// Rebuilds both button groups for the current hero and slot. It runs on enter, on resume,
        /// in each ad callback and after each scroll, so every call first removes the silver and
        /// gold listeners; otherwise each call would stack another click handler.
        /// </summary>
        public void RefreshButton()
        {
            //显示对应的解锁屏幕
            if (currentFeature != null)
            {
                replaceButtons.SetActive(true);
                unLockButtons.SetActive(false);
            }
            else
            {
                replaceButtons.SetActive(false);
                unLockButtons.SetActive(true);
            }

            // Costs come from the config rows at the hero's heroLevel, so both arrays need an
            // entry for every level a hero can have.
            replaceData = skillReplaceArray[(int)characterData.heroLevel];
            unlockData = skillUnLockArray[(int)characterData.heroLevel];

            silver_replace_btn.onClick.RemoveAllListeners();
            gold_replace_btn.onClick.RemoveAllListeners();
            silver_unlock_btn.onClick.RemoveAllListeners();
            gold_unlock_btn.onClick.RemoveAllListeners();

            if (replaceData.fromSliver == true)
            {
                silver_replace_Text.text = replaceData.sliverNeed + string.Empty;
                silver_replace_btn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    // The confirm dialog is given the cost row, the currency, a ShopContext and a
                    // callback that performs the roll and then pops the dialog.
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(replaceData, GameCashType.SLIVER, 
                        new ShopContext(1), () =>
                        {
                            // Order matters: the slot is written and the replace list refreshed
                            // before StartScroll, and currentFeature is set only after
                            // StartCoroutine has run the coroutine up to its first yield, so
                            // StartScroll still sees the old slot state.
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                            Singleton<ContextManager>.Instance.Pop();
                        }
                    ));
                });
                silver_replace_btn.gameObject.SetActive(true);
            }
            else
            {
                silver_replace_btn.gameObject.SetActive(false);
            }

            if (replaceData.fromGold == true)
            {
                gold_replace_Text.text = replaceData.goldNeed + string.Empty;
                gold_replace_btn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(replaceData, GameCashType.GOLD, 
                        new ShopContext(1), () =>
                        {
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                            Singleton<ContextManager>.Instance.Pop();
                        }
                    ));
                });
                gold_replace_btn.gameObject.SetActive(true);
            }
            else
            {
                gold_replace_btn.gameObject.SetActive(false);
            }

            if (replaceData.fromAds == true)
            {
                // adsNotAccumulate picks sprites 0 and 3 of videoSpriteArray, otherwise 1 and 2,
                // for the ad icon and its background.
                if (replaceData.adsNotAccumulate == true)
                {
                    videoIcon_replace.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[0];
                    Video_BG_replace.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[3];
                }
                else
                {
                    videoIcon_replace.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[1];
                    Video_BG_replace.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[2];
                }
                // The ad callback rebuilds the buttons, and once AdsFinished reaches adsNeed it
                // resets the counter to 0 and runs the same roll as a purchase; with adsNeed 3,
                // nothing is rolled while AdsFinished is 0 to 2.
                ads_replace.Init(replaceData, () =>
                    {
                        RefreshButton();
                        if (replaceData.AdsFinished >= replaceData.adsNeed)
                        {
                            replaceData.AdsFinished = 0;
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                        }
                    });
                ads_replace_btn.gameObject.SetActive(true);
            }
            else
            {
                ads_replace_btn.gameObject.SetActive(false);
            }

            // The unlock group mirrors the replace group but reads unlockData, the slot unlock row
            // for the hero's level.
            if (unlockData.fromSliver == true)
            {
                silver_unlock_Text.text = unlockData.sliverNeed + string.Empty;

                silver_unlock_btn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(unlockData, GameCashType.SLIVER,
                        new ShopContext(1), () =>
                        {
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                            Singleton<ContextManager>.Instance.Pop();
                        }
                    ));
                });
                silver_unlock_btn.gameObject.SetActive(true);
            }
            else
            {
                silver_unlock_btn.gameObject.SetActive(false);
            }

            if (unlockData.fromGold == true)
            {
                gold_unlock_Text.text = unlockData.goldNeed + string.Empty;
                gold_unlock_btn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(unlockData, GameCashType.GOLD, 
                        new ShopContext(1), () =>
                        {
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                            Singleton<ContextManager>.Instance.Pop();
                        }
                    ));
                });
                gold_unlock_btn.gameObject.SetActive(true);
            }
            else
            {
                gold_unlock_btn.gameObject.SetActive(false);
            }

            if (unlockData.fromAds == true)
            {
                if (unlockData.adsNotAccumulate == true)
                {
                    videoIcon_unlock.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[0];
                    Video_BG_unlock.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[3];
                }
                else
                {
                    videoIcon_unlock.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[1];
                    Video_BG_unlock.sprite = ZendaRaData.Instance.UISpriteArray.videoSpriteArray[2];
                }
                ads_unlock.Init(unlockData, () =>
                    {
                        skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                        RefreshButton();
                        if (unlockData.AdsFinished >= unlockData.adsNeed)
                        {
                            unlockData.AdsFinished = 0;
                            SelectNewFeature();
                            ChangeFeature();
                            skillReplace.RefreshSkillReplaceList(characterData, GetSkillIdBySlotIndex());
                            scrollMask.enabled = true;
                            StartCoroutine("StartScroll");
                            currentFeature = skillArray[newFeatureIndex];
                        }
                    });
                ads_unlock_btn.gameObject.SetActive(true);
            }
            else
            {
                ads_unlock_btn.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Picks a uniform random entry: Random.Range with ints excludes the upper bound, so index
        /// lies in 0 to Count - 1, and the list must not be empty. Example: ids [7, 2, 9] and index
        /// 1 give newFeatureIndex 2 and newFeatureInListIndex 1.
        /// </summary>
        private void SelectNewFeature()
        {
            int index = Random.Range(0, skillReplaceIdList.Count);
            newFeatureIndex = skillReplaceIdList[index];
            newFeatureInListIndex = index;
        }

        /// <summary>
        /// Writes the rolled skill id into the selected slot; a slot index outside 0 to 3 changes
        /// nothing. Every roll, replace or unlock, then adds 1 to each WasteUtilization
        /// achievement.
        /// </summary>
        private void ChangeFeature()
        {
            switch (currentSlotIndex)
            {
                case 0:
                    characterData.Skill0 = newFeatureIndex;
                    break;
                case 1:
                    characterData.Skill1 = newFeatureIndex;
                    break;
                case 2:
                    characterData.Skill2 = newFeatureIndex;
                    break;
                case 3:
                    characterData.Skill3 = newFeatureIndex;
                    break;
            }

            AchievementObject[] achievementObjectArray = StrategyGameData.Instance.achievementConfig.achievementObjectArray;

            for (int i = 0; i < achievementObjectArray.Length; i++)
            {
                if (achievementObjectArray[i].aType == AchievementType.WasteUtilization)
                {
                    achievementObjectArray[i].AchieveCount += 1;
                    Debug.Log("成就：废物利用（技能替换次数）+1");
                }
            }
        }

        /// <summary>
        /// Reads the skill id in the selected slot. A slot index outside 0 to 3 gives -1, and Init
        /// treats -1 as an empty slot that needs unlocking.
        /// </summary>
        private int GetSkillIdBySlotIndex()
        {
            if (currentSlotIndex == 0)
                return characterData.Skill0;
            if (currentSlotIndex == 1)
                return characterData.Skill1;
            if (currentSlotIndex == 2)
                return characterData.Skill2;
            if (currentSlotIndex == 3)
                return characterData.Skill3;
            return -1;
        }

        #region 底部英雄选项

        /// <summary>
        /// Sizes the strip to the replaceable skill count and parks it on the current skill's
        /// entry, or on entry 0 when that skill is not in the list or the slot is empty; the lock
        /// icon is shown only in the empty case.
        /// </summary>
        public void SetScrollLocation()
        {
            bool found = false;
            scrollPanel.Init(skillReplace.SkillReplaceIdList.Count);
            if (currentFeature != null)
            {
                for (int i = 0; i < skillReplaceIdList.Count; i++)
                {
                    if (skillReplaceIdList[i] == currentFeature.skillId)
                    {
                        scrollPanel.SetPosition(i);
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    scrollPanel.SetPosition(0);
                }
                lockIcon.SetActive(false);
            }
            else
            {
                scrollPanel.SetPosition(0);
                lockIcon.SetActive(true);
            }
        }

        /// <summary>
        /// Collects employed heroes, team members first, each group sorted by heroLevel from high
        /// to low; team heroes at levels 1 and 3 and an outsider at 5 give the order 3, 1, 5.
        /// </summary>
        private void GetAllUnLockHero()
        {
            outTeamCharacterList.Clear();
            inTeamCharacterList.Clear();
            unLockCharacterList.Clear();
            CharacterData[] characterArray = StrategyGameData.Instance.characterDataArray;
            for (int i = 0; i < characterArray.Length; i++)
            {
                if (characterArray[i].Employ) //是否已经解锁
                {
                    if (isInTeam(characterArray[i]))
                        inTeamCharacterList.Add(characterArray[i]);
                    else
                        outTeamCharacterList.Add(characterArray[i]);
                }
            }
            inTeamCharacterList.Sort((CharacterData x, CharacterData y) => y.heroLevel.CompareTo(x.heroLevel));
            outTeamCharacterList.Sort((CharacterData x, CharacterData y) => y.heroLevel.CompareTo(x.heroLevel));
            unLockCharacterList.AddRange(inTeamCharacterList);
            unLockCharacterList.AddRange(outTeamCharacterList);
            // The loop scroll shows one cell per listed hero; GetCharacterByIndex maps a cell
            // index back to its hero.
            heroScrollRect.totalCount = unLockCharacterList.Count;
        }

        public CharacterData GetCharacterByIndex(int index)
        {
            return unLockCharacterList[index];
        }

        #endregion

        #region 技能替换
        /// <summary>
        /// Linear scan of the team ids, matching on character id.
        /// </summary>
        public bool isInTeam(CharacterData characterData)
        {
            for (int i = 0; i < currentTeam.Length; i++)
            {
                if (characterData.id == currentTeam[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A null argument keeps the current hero; either way the slot resets to 0 and the icons
        /// and strip position are rebuilt.
        /// </summary>
        public void SetCurrentCharacter(CharacterData characterData)
        {
            if (characterData != null)
                this.characterData = characterData;
            currentSlotIndex = 0;
            RefreshAllFeature();
            SetScrollLocation();
        }

        /// <summary>
        /// Returns the previous icons to the pool before drawing new ones, so the area holds
        /// featureSlotCount icons, each initialised with its slot index.
        /// </summary>
        private void RefreshAllFeature()
        {
            //回收已有的技能选择项目
            for (int i = 0; i < featureList.Count; i++)
            {
                ResourceManager.Instance.ReturnObjectToPool(featureList[i].gameObject);
            }
            featureList.Clear();

            //生成技能选择项目
            for (int i = 0; i < featureSlotCount; i++)
            {
                GameObject newObject = ResourceManager.Instance.GetObjectFromPool(featurePrefabPath, true, 4, typeof(FeatureIcon));
                FeatureIcon newFeatureIcon = newObject.GetComponent<FeatureIcon>();
                featureList.Add(newFeatureIcon);
                newFeatureIcon.Init(characterData, i);
                newObject.transform.SetParent(featureArea_Top);
                newObject.transform.localPosition = Vector3.zero;
                newObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            }

            // The replace list is refreshed with the current skill id, or -1 when the slot is
            // empty.
            if (currentFeature != null)
                skillReplace.RefreshSkillReplaceList(characterData, currentFeature.skillId);
            else
                skillReplace.RefreshSkillReplaceList(characterData, -1);
        }

        /// <summary>
        /// Clears the highlight on every slot icon.
        /// </summary>
        public void ClearAllLightFeature()
        {
            for (int i = 0; i < featureList.Count; i++)
            {
                featureList[i].SetChoose(false);
            }
        }

        #endregion

        /// <summary>
        /// Each entry re-runs Init so the hero stored in SkillReplaceContext is shown, then builds
        /// the buttons.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            Init();
            RefreshButton();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            // Saves the hero to the context so Init restores it when the screen is entered again.
            SkillReplaceContext.Instance.characterData = characterData;
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            // Returning from a pushed context such as the confirm dialog or help only needs the
            // buttons rebuilt.
            RefreshButton();
        }

        /// <summary>
        /// Reloads config and team data, falls back to the first listed hero when the context holds
        /// none, so at least one employed hero is needed. It then starts on slot 0, derives
        /// currentFeature from that slot, resets the mask, lock and unlock effect, rebuilds icons,
        /// defers the strip position and loads the portrait.
        /// </summary>
        private void Init()
        {
            characterData = SkillReplaceContext.Instance.characterData;
            currentTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
            skillArray = StrategyGameData.Instance.skillArray;
            SkillReplaceConfig skillConfig = StrategyGameData.Instance.skillReplaceConfig;
            skillReplaceArray = skillConfig.skillReplaceDataArray;
            skillUnLockArray = skillConfig.herolevelSkillSlotUnlockObject;
            skillReplaceIdList = skillReplace.SkillReplaceIdList;
            GetAllUnLockHero();
            if (characterData != null)
                previousCharacterBoxIndex = characterData.id;
            else
            {
                previousCharacterBoxIndex = 0;
                characterData = unLockCharacterList[previousCharacterBoxIndex];
            }
            currentSlotIndex = 0;
            if (GetSkillIdBySlotIndex() != -1)
            {
                // Skill ids index skillArray directly.
                currentFeature = skillArray[GetSkillIdBySlotIndex()];
                skillReplace.RefreshSkillReplaceList(characterData, currentFeature.skillId);
            }
            else
            {
                currentFeature = null;
                skillReplace.RefreshSkillReplaceList(characterData, -1);
            }
            lockIcon.SetActive(false);
            scrollMask.enabled = false;
            UI_Unlock.SetActive(false);
            RefreshAllFeature();
            StartCoroutine("InitScrollPanel");
            photo.sprite = Resources.Load<Sprite>(characterData.profileSpritePath);
            // The combat marker shows only when the hero is in the current team.
            if (isInTeam(characterData))
            {
                combat.SetActive(true);
            }
            else
            {
                combat.SetActive(false);
            }
        }
    }
}
