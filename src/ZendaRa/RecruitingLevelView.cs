/*
 * Shows the recruit level screen: the current level, fixed per-level text, and the gold and silver
 * price of the next level's upgrade product, with an ad-progress button hidden from level 3 up.
 * InitOnce finds the widgets and wires the buttons. Init, run on every enter and resume, redraws
 * everything from the profile's RecruitLevel. The ad button reports completion through
 * successEvent, which is bound to RecruitLevel while the object is enabled. RecruitLevel raises
 * the level only when the next product's watched ads meet its requirement, then pops the screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class RecruitingLevelView : BaseView
    {
        private Button returnButton;
        private Text levelText;
        private Text describeText;
        private Text describe1Text;
        private Text describe2Text;
        private Text describe3Text;
        private Text describe4Text;
        private Image flagImage;

        private Button buttonGold;
        private Button buttonSilver;
        private Text goldText;
        private Text silverText;

        private ButtonAdsProgress buttonAds;

        /// <summary>
        /// Level cached by Init. The button handlers and RecruitLevel all index with recruitLevel +
        /// 1, so they use the value from the last Init rather than the live profile.
        /// </summary>
        private int recruitLevel;
        /// <summary>
        /// Upgrade products indexed by target level; cached by Init and read by the buy handlers
        /// and RecruitLevel.
        /// </summary>
        private ZendaRaObject[] recruitLevelUpProduct;

        /// <summary>
        /// X positions for the silver and gold buttons once the ad button is hidden, symmetric
        /// about the parent's origin.
        /// </summary>
        private float silverButtonX = -140f;
        private float goldButtonX = 140f;
        /// <summary>
        /// Subscribed to RecruitLevel in OnEnable and unsubscribed in OnDisable, so repeated
        /// activations never stack copies.
        /// </summary>
        public Action successEvent;

        private void OnEnable()
        {
            successEvent += RecruitLevel;
        }

        private void OnDisable()
        {
            successEvent -= RecruitLevel;
        }

        /// <summary>
        /// Finds the widgets by path under this transform and adds the click listeners. The
        /// listeners read recruitLevel and recruitLevelUpProduct at click time, so Init must have
        /// run before a click.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            returnButton = transform.Find("return").GetComponent<Button>();

            levelText = transform.Find("bg/bg_right/levelText").GetComponent<Text>();
            describeText = transform.Find("bg/bg_right/describeText").GetComponent<Text>();
            describe1Text = transform.Find("bg/bg_right/describe1Text").GetComponent<Text>();
            describe2Text = transform.Find("bg/bg_right/describe2Text").GetComponent<Text>();
            describe3Text = transform.Find("bg/bg_right/describe3Text").GetComponent<Text>();
            describe4Text = transform.Find("bg/bg_right/describe4Text").GetComponent<Text>();

            buttonSilver = transform.Find("bg/recruite_silver").GetComponent<Button>();
            buttonGold = transform.Find("bg/recruite_gold").GetComponent<Button>();
            buttonAds = transform.Find("bg/recruite_video").GetComponent<ButtonAdsProgress>();
            flagImage = transform.Find("bg/bg_left/flag").GetComponent<Image>();
            goldText = transform.Find("bg/recruite_gold/Text").GetComponent<Text>();
            silverText = transform.Find("bg/recruite_silver/Text").GetComponent<Text>();

            returnButton.onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Pop();
                });

            buttonSilver.onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    // Both buy buttons target the product for the next level, recruitLevel + 1;
                    // this one pays in silver and the one below in gold.
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(recruitLevelUpProduct[recruitLevel + 1], GameCashType.SLIVER, new ShopContext(1),
                        () =>
                        {

                        }));

                });

            buttonGold.onClick.AddListener(
                () =>
                {
                     AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(recruitLevelUpProduct[recruitLevel + 1], GameCashType.GOLD, new ShopContext(1), 
                        () =>
                    {

                    }));
                });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // Activating before Init lets OnEnable subscribe RecruitLevel first. Because delegates
            // are immutable, buttonAds.Init receives the invocation list as it stands at that
            // call.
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
            gameObject.SetActive(false);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            // Init runs again on resume, so a level gained while a screen was on top shows on
            // return.
            gameObject.SetActive(true);

            Init();
        }

        /// <summary>
        /// Reads the level and the upgrade product table, fills the texts for that level, and sets
        /// the flag sprite. Levels 0 to 9 show prices from recruitLevelUpProduct[recruitLevel + 1],
        /// so the table needs at least recruitLevel + 2 entries. For example, level 4 reads entry
        /// 5's goldNeed and sliverNeed.
        /// </summary>
        private void Init()
        {
            recruitLevel = StrategyGameData.Instance.profile.RecruitLevel;

            recruitLevelUpProduct = StrategyGameData.Instance.recruitConfig.recruitLevelUpProduct;

            Sprite[] flagSprites = ZendaRaData.Instance.UISpriteArray.flagSpriteArray;

            switch (recruitLevel)
            {
                // Levels 0 to 2 set texts and prices but leave the ad button's active state and
                // the buy buttons' positions as they are.
                case 0:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = "0 -> 1";
                    describe1Text.text = "0 -> 10%";
                    describe2Text.text = "0 -> 10%";
                    describe3Text.text = "0 -> 10%";
                    describe4Text.text = "0 -> 10%";

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 1:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "10 -> 20%";
                    describe2Text.text = "10 -> 20%";
                    describe3Text.text = "10 -> 20%";
                    describe4Text.text = "10 -> 20%";

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 2:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = "1 -> 2";
                    describe1Text.text = "20 -> 30%";
                    describe2Text.text = "20 -> 30%";
                    describe3Text.text = "20 -> 30%";
                    describe4Text.text = "20 -> 30%";

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 3:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "30 -> 40%";
                    describe2Text.text = "30 -> 40%";
                    describe3Text.text = "30 -> 40%";
                    describe4Text.text = "30 -> 40%";

                    // From level 3 up, the ad button is hidden and the silver and gold buttons
                    // move to x -140 and 140, both taking the silver button's current y.
                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    // The hidden ad button is still initialised with the next product and
                    // successEvent.
                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 4:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = "2 -> 3";
                    describe1Text.text = "40 -> 50%";
                    describe2Text.text = "40 -> 50%";
                    describe3Text.text = "40 -> 50%";
                    describe4Text.text = "40 -> 50%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 5:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "50 -> 60%";
                    describe2Text.text = "50 -> 60%";
                    describe3Text.text = "50 -> 60%";
                    describe4Text.text = "50 -> 60%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 6:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = "3 -> 4";
                    describe1Text.text = "60 -> 70%";
                    describe2Text.text = "60 -> 70%";
                    describe3Text.text = "60 -> 70%";
                    describe4Text.text = "60 -> 70%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 7:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "70 -> 80%";
                    describe2Text.text = "70 -> 80%";
                    describe3Text.text = "70 -> 80%";
                    describe4Text.text = "70 -> 80%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 8:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "80 -> 90%";
                    describe2Text.text = "80 -> 90%";
                    describe3Text.text = "80 -> 90%";
                    describe4Text.text = "80 -> 90%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                case 9:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = string.Empty;
                    describe1Text.text = "90 -> 100%";
                    describe2Text.text = "90 -> 100%";
                    describe3Text.text = "90 -> 100%";
                    describe4Text.text = "90 -> 100%";

                    buttonAds.gameObject.SetActive(false);

                    buttonSilver.transform.localPosition = new Vector3(silverButtonX, buttonSilver.transform.localPosition.y, 0);
                    buttonGold.transform.localPosition = new Vector3(goldButtonX, buttonSilver.transform.localPosition.y, 0);

                    goldText.text = recruitLevelUpProduct[recruitLevel + 1].goldNeed + string.Empty;
                    silverText.text = recruitLevelUpProduct[recruitLevel + 1].sliverNeed + string.Empty;

                    buttonAds.Init(recruitLevelUpProduct[recruitLevel + 1], successEvent);

                    break;

                // Any level outside 0 to 9, including 10, hides all three purchase buttons and
                // reads no product, so no table entry past that level is needed.
                default:
                    levelText.text = recruitLevel + string.Empty;
                    describeText.text = "+4";
                    describe1Text.text = "100%";
                    describe2Text.text = "100%";
                    describe3Text.text = "100%";
                    describe4Text.text = "100%";

                    buttonAds.gameObject.SetActive(false);
                    buttonSilver.gameObject.SetActive(false);
                    buttonGold.gameObject.SetActive(false);
                    break;
            }

            // Indexed by the level itself, so the sprite array needs recruitLevel + 1 entries.
            flagImage.sprite = flagSprites[recruitLevel];
            flagImage.SetNativeSize();
        }

        /// <summary>
        /// Invoked through successEvent. The level rises by one only when the next product's
        /// AdsFinished has reached adsNeed: with 3 of 3 it rises, and with 2 of 3 it stays. Either
        /// way one OfficialAction achievement is added and the screen is popped.
        /// </summary>
        public void RecruitLevel()
        {
            if (recruitLevelUpProduct[recruitLevel + 1].AdsFinished >= recruitLevelUpProduct[recruitLevel + 1].adsNeed)
            {
                StrategyGameData.Instance.profile.RecruitLevel++;
            }

            StrategyGameData.Instance.achievementConfig.AddAchievement(AchievementType.OfficialAction, 1);
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
