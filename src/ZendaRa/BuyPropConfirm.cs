/*
 * Shows a price confirmation for buying one ZendaRaObject with either GOLD or SLIVER, for
 * characters, recruit level-ups, skill replacement, skill slot unlocks and recruit refreshes.
 * BuyPropConfirmContext routes its single success action into one of four typed fields and
 * publishes itself through the static Instance, and BuyPropConfirm.Init copies those fields on
 * OnEnter and OnResume. Init then styles the buy button text by language and by whether the
 * profile can afford the price. Next it writes the description and price for the object type and
 * hands ButtonCoin the object, back context, cash type and a success callback for that type.
 * InitOnce binds the return button, which pops the view.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class BuyPropConfirmContext : BaseContext
    {
        public ZendaRaObject zendaRaObject;

        public GameCashType gameCashType;

        public BaseContext context;

        /// <summary>
        /// For any one context, at most one of these four action fields is set; the constructor
        /// decides which.
        /// </summary>
        public Action employCharacterSuccessEvent;

        public Action skillReplaceSuccessEvent;

        public Action skillReplaceSlotSuccessEvent;

        public Action recruitingRefreshSuccessEvent;

        public static BuyPropConfirmContext Instance;

        public BuyPropConfirmContext(ZendaRaObject zendaRaObject, GameCashType gameCashType, BaseContext context, Action successEvent) : base(UIManager.Instance.GetUIType("BuyPropConfirm"))
        {
            // Each new context replaces Instance, and the view reads whichever was built last when
            // it enters or resumes.
            Instance = this;

            this.zendaRaObject = zendaRaObject;
            this.gameCashType = gameCashType;
            this.context = context;

            // Only the field matching objectType is set: a SKILL_REPLACE object fills
            // skillReplaceSuccessEvent and leaves the other three null. RECRUIT_LEVEL_UP, and any
            // type not listed, keeps no action at all.
            switch (zendaRaObject.objectType)
            {
                case ZendaRaObjectType.CHARACTER:
                    employCharacterSuccessEvent = successEvent;
                    break;
                case ZendaRaObjectType.SKILL_REPLACE:
                    this.skillReplaceSuccessEvent = successEvent;
                    break;
                case ZendaRaObjectType.SKILL_SLOT_UNLOCK:
                    this.skillReplaceSlotSuccessEvent = successEvent;
                    break;
                case ZendaRaObjectType.RECRUIT_REFRESH:
                    this.recruitingRefreshSuccessEvent = successEvent;
                    break;

            }
        }
    }

    public class BuyPropConfirm : BaseView
    {
        Text describe;
        /// <summary>
        /// goldText is the label on the buy button and is restyled in Init; coinText, found under
        /// bg/gold, shows the price number.
        /// </summary>
        Text goldText;
        Text coinText;

        Button returnButton;

        ZendaRaObject zendaRaObject;

        ButtonCoin buttonCoin;

        //回退
        public BaseContext context;

        GameCashType gameCashType;

        CharacterData characterData;

        /// <summary>
        /// goldObj and silverObj are the two currency icons; Init turns on the one that matches
        /// gameCashType.
        /// </summary>
        GameObject goldObj;
        GameObject silverObj;

        /// <summary>
        /// Each of these fields holds the object for one objectType case, and that case's success
        /// callback captures it.
        /// </summary>
        ZendaRaObject recruitLevelUpProduct;

        SkillReplaceData skillReplaceData;

        ZendaRaObject skillSlotUnlock;

        ZendaRaObject recruitFreshProduct;

        public Action employCharacterSuccessEvent;

        public Action skillReplaceSuccessEvent;

        public Action skillReplaceSlotSuccessEvent;

        public Action recruitingRefreshSuccessEvent;
        string enFontPath;
        string cnFontPath;

        /// <summary>
        /// Component lookups and the return listener live here rather than in Init, which OnEnter
        /// and OnResume both call; adding the listener in Init would add another Pop each time.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            describe = transform.Find("bg/describe").GetComponent<Text>();
            coinText = transform.Find("bg/gold/goldText").GetComponent<Text>();

            buttonCoin = transform.Find("bg/buyButton").GetComponent<ButtonCoin>();

            returnButton = transform.Find("return").GetComponent<Button>();

            goldObj = transform.Find("bg/gold/gold").gameObject;
            silverObj = transform.Find("bg/gold/silver").gameObject;

            goldText = transform.Find("bg/buyButton/Text").GetComponent<Text>();

            returnButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        /// <summary>
        /// Init must run after a BuyPropConfirmContext has been built, since every field comes from
        /// BuyPropConfirmContext.Instance; a context built for another object before a resume
        /// switches this view to that object.
        /// </summary>
        void Init()
        {
            zendaRaObject = BuyPropConfirmContext.Instance.zendaRaObject;
            gameCashType = BuyPropConfirmContext.Instance.gameCashType;
            context = BuyPropConfirmContext.Instance.context;
            employCharacterSuccessEvent = BuyPropConfirmContext.Instance.employCharacterSuccessEvent;
            skillReplaceSuccessEvent = BuyPropConfirmContext.Instance.skillReplaceSuccessEvent;
            skillReplaceSlotSuccessEvent = BuyPropConfirmContext.Instance.skillReplaceSlotSuccessEvent;
            recruitingRefreshSuccessEvent = BuyPropConfirmContext.Instance.recruitingRefreshSuccessEvent;

            // The button font is loaded from Resources by language on every Init; Resources.Load
            // returns null for a missing path, which would leave the text without a font.
            enFontPath = @"Font/btn_green/btn_green";
            cnFontPath = @"Font/btncn/btncn";

            var languageType = LTLocalization.LanguageType;
            // The GOLD and SLIVER blocks are separate ifs, so at most one applies; a cash type
            // that is neither leaves the button text and both icons as they were. Inside each
            // block only EN and CN are handled, so other languages change nothing either.
            if (gameCashType == GameCashType.GOLD)
            {
                // Affordability is a plain comparison of the profile balance with goldNeed: with
                // 100 gold and a goldNeed of 100, the first branch is taken.
                if (StrategyGameData.Instance.profile.Gold >= zendaRaObject.goldNeed)
                {
                    switch (languageType)
                    {
                        case LanguageType.EN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(enFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(true);
                            silverObj.SetActive(false);
                            break;
                        case LanguageType.CN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(cnFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(true);
                            silverObj.SetActive(false);
                            break;
                    }
                }
                else
                {
                    switch (languageType)
                    {
                        // When an English player is short, the text is drawn at 0.7 scale and
                        // moved to local y 5; the affordable branches set only the scale, not the
                        // position.
                        case LanguageType.EN:
                            //钻石不足
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(enFontPath);
                            goldText.transform.localScale = Vector3.one * 0.7f;
                            goldText.transform.localPosition = new Vector3(goldText.transform.localPosition.x, 5, goldText.transform.localPosition.z);
                            goldObj.SetActive(true);
                            silverObj.SetActive(false);
                            break;
                        case LanguageType.CN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(cnFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(true);
                            silverObj.SetActive(false);
                            break;
                    }
                }
            }

            if (gameCashType == GameCashType.SLIVER)
            {
                // The same check runs for SLIVER against sliverNeed, here turning on silverObj
                // instead of goldObj.
                if (StrategyGameData.Instance.profile.Sliver >= zendaRaObject.sliverNeed)
                {
                    switch (languageType)
                    {
                        case LanguageType.EN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(enFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(false);
                            silverObj.SetActive(true);
                            break;
                        case LanguageType.CN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(cnFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(false);
                            silverObj.SetActive(true);
                            break;
                    }
                }
                else
                {
                    switch (languageType)
                    {
                        case LanguageType.EN:
                            //金币不足
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(enFontPath);
                            goldText.transform.localScale = Vector3.one * 0.7f;
                            goldText.transform.localPosition = new Vector3(goldText.transform.localPosition.x, 5, goldText.transform.localPosition.z);
                            goldObj.SetActive(false);
                            silverObj.SetActive(true);
                            break;
                        case LanguageType.CN:
                            goldText.color = UnityEngine.Color.white;
                            goldText.font = Resources.Load<Font>(cnFontPath);
                            goldText.transform.localScale = Vector3.one * 0.9f;
                            goldObj.SetActive(false);
                            silverObj.SetActive(true);
                            break;
                    }
                }
            }

            // Each case writes the description from a localization key, shows goldNeed or
            // sliverNeed as the price for the chosen cash type and passes ButtonCoin a callback.
            // An objectType outside these five leaves the description, price and button as the
            // previous Init set them.
            switch (zendaRaObject.objectType)
            {
                case ZendaRaObjectType.CHARACTER:
                    string level = string.Empty;

                    // The object is cast to CharacterData, so a CHARACTER object of any other
                    // class throws InvalidCastException here.
                    characterData = (CharacterData)BuyPropConfirmContext.Instance.zendaRaObject;
                    string name = characterData.name;
                    // heroLevel picks one of keys 270 to 274; a level outside Level0 to Level4
                    // leaves level empty, and the description then shows two spaces before the
                    // bracketed name.
                    switch (characterData.heroLevel)
                    {
                        case HeroLevel.Level0:
                            level = LTLocalization.GetText("270");
                            break;
                        case HeroLevel.Level1:
                            level = LTLocalization.GetText("271");
                            break;
                        case HeroLevel.Level2:
                            level = LTLocalization.GetText("272");
                            break;
                        case HeroLevel.Level3:
                            level = LTLocalization.GetText("273");
                            break;
                        case HeroLevel.Level4:
                            level = LTLocalization.GetText("274");
                            break;
                    }
                    describe.text = LTLocalization.GetText("275") + " " + level + " " + "[" + name + "]";

                    if (gameCashType == GameCashType.GOLD)
                    {
                        coinText.text = characterData.goldNeed + "";
                    }
                    else if (gameCashType == GameCashType.SLIVER)
                    {
                        coinText.text = characterData.sliverNeed + "";
                    }

                    // On success the view pops first, then the employ action runs. After that,
                    // every achievement of type HeroCount, not just the first one found, has its
                    // AchieveCount raised by one.
                    buttonCoin.Init(characterData, context, gameCashType, () =>
                    {
                        ContextManager.Instance.Pop();

                        if (employCharacterSuccessEvent != null)
                        {
                            employCharacterSuccessEvent();
                        }

                        AchievementObject achievementObject= null;

                        for (int i=0;i< StrategyGameData.Instance.achievementConfig.achievementObjectArray.Length;i++)
                        {
                            if (StrategyGameData.Instance.achievementConfig.achievementObjectArray[i].aType == AchievementType.HeroCount)
                            {
                                achievementObject = StrategyGameData.Instance.achievementConfig.achievementObjectArray[i];
                                achievementObject.AchieveCount++;
                                Debug.Log("成就：英雄集结（英雄拥有数）+1");
                            }
                        }
                    });
                    break;
                case ZendaRaObjectType.RECRUIT_LEVEL_UP:
                    describe.text = LTLocalization.GetText("276");

                    recruitLevelUpProduct = BuyPropConfirmContext.Instance.zendaRaObject;

                    if (gameCashType == GameCashType.GOLD)
                    {
                        coinText.text = recruitLevelUpProduct.goldNeed + "";
                    }
                    else if (gameCashType == GameCashType.SLIVER)
                    {
                        coinText.text = recruitLevelUpProduct.sliverNeed + "";
                    }

                    // RecruitLevel is raised before Pop, so the new level is already in the
                    // profile when Pop runs.
                    buttonCoin.Init(recruitLevelUpProduct, context, gameCashType, () =>
                    {
                        StrategyGameData.Instance.profile.RecruitLevel++;
                        ContextManager.Instance.Pop();
                    });
                    break;

                case ZendaRaObjectType.SKILL_REPLACE:
                    describe.text = LTLocalization.GetText("277");

                    // The object is cast to SkillReplaceData, as the CHARACTER case casts to
                    // CharacterData.
                    skillReplaceData = (SkillReplaceData)BuyPropConfirmContext.Instance.zendaRaObject;

                    if (gameCashType == GameCashType.GOLD)
                    {
                        coinText.text = skillReplaceData.goldNeed + "";
                    }
                    else if (gameCashType == GameCashType.SLIVER)
                    {
                        coinText.text = skillReplaceData.sliverNeed + "";
                    }

                    // This callback, like the ones for slot unlock and refresh, does not pop the
                    // view; closing it is left to the success action or the return button.
                    buttonCoin.Init(skillReplaceData, context, gameCashType, () =>
                    {
                        if (skillReplaceSuccessEvent != null)
                        {
                            skillReplaceSuccessEvent();
                        }
                    });

                    break;
                case ZendaRaObjectType.SKILL_SLOT_UNLOCK:
                    describe.text = LTLocalization.GetText("394");

                    // Slot unlock and refresh keep the object as a plain ZendaRaObject, since only
                    // its prices are needed.
                    skillSlotUnlock = BuyPropConfirmContext.Instance.zendaRaObject;

                    if (gameCashType == GameCashType.GOLD)
                    {
                        coinText.text = skillSlotUnlock.goldNeed + "";
                    }
                    else if (gameCashType == GameCashType.SLIVER)
                    {
                        coinText.text = skillSlotUnlock.sliverNeed + "";
                    }

                    buttonCoin.Init(skillSlotUnlock, context, gameCashType, () =>
                    {
                        if (skillReplaceSlotSuccessEvent != null)
                        {
                            skillReplaceSlotSuccessEvent();
                        }
                    });

                    break;
                case ZendaRaObjectType.RECRUIT_REFRESH:
                    describe.text = LTLocalization.GetText("18");

                    recruitFreshProduct = BuyPropConfirmContext.Instance.zendaRaObject;

                    if (gameCashType == GameCashType.GOLD)
                    {
                        coinText.text = recruitFreshProduct.goldNeed + "";
                    }
                    else if (gameCashType == GameCashType.SLIVER)
                    {
                        coinText.text = recruitFreshProduct.sliverNeed + "";
                    }
                    buttonCoin.Init(recruitFreshProduct, context, gameCashType, () =>
                    {
                        if (recruitingRefreshSuccessEvent != null)
                        {
                            recruitingRefreshSuccessEvent();
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// OnEnter and OnResume both call Init, so prices and styling are redone whenever the view
        /// comes back on top; OnPause leaves the view visible.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            Init();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            Init();
        }

        /// <summary>
        /// Uses the same employed count as BuyConfirm.BackPackisFull: with HeroCount 3 and three of
        /// five characters employed it returns true. An empty characterDataArray returns true only
        /// when HeroCount is 0 or less.
        /// </summary>
        public static bool BackPackisFull()
        {
            CharacterData[] characterDataArray = StrategyGameData.Instance.characterDataArray;
            int employCount = 0;
            for (int i = 0; i < characterDataArray.Length; i++)
            {
                if (characterDataArray[i].Employ == true)
                {
                    employCount++;
                }
            }

            if (employCount >= StrategyGameData.Instance.profile.HeroCount)
            {
                return true;
            }

            return false;
        }
    }
}
