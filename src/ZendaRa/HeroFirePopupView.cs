/*
 * Confirms dismissing a hero whose data comes from the latest HeroFirePopupContext. Awake caches
 * the buttons and the name label, Start adds the listeners, and OnEnter reads the character and
 * shows its name. Confirming clears the hero's Employ flag, lowers every hero-count achievement by
 * one and pops the popup. It pops one more context when a character info view exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="HeroFirePopupContext"/>
    /// </summary>
    public class HeroFirePopupView : BaseView
    {
        //返回按钮
        private Button returnButton;
        //选是按钮
        private Button yesButton;
        //选否按钮
        private Button cancelButton;
        //姓名文本框
        private Text nameText;
        //武将数据
        private CharacterData characterData;

        private void Awake()
        {
            returnButton = transform.Find("return").GetComponent<Button>();
            yesButton = transform.Find("bg/yes").GetComponent<Button>();
            cancelButton = transform.Find("bg/cancel").GetComponent<Button>();
            nameText = transform.Find("bg/name").GetComponent<Text>();
        }

        /// <summary>
        /// Listeners are added here, after Awake has cached the buttons; Start runs once per
        /// component, so later enters do not duplicate them.
        /// </summary>
        void Start()
        {
            returnButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
            yesButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                characterData.Employ = false;
                AchievementObject[] achievementObjectArray = StrategyGameData.Instance.achievementConfig.achievementObjectArray;
                for (int i = 0; i < achievementObjectArray.Length; i++)
                {
                    // Every achievement of type HeroCount is decremented, so two such entries both
                    // drop by 1.
                    if (achievementObjectArray[i].aType == AchievementType.HeroCount)
                    {
                        achievementObjectArray[i].AchieveCount--;
                        Debug.Log("成就：英雄集结（英雄拥有数）-1");
                    }
                }
                ContextManager.Instance.Pop();
                // The second pop also closes the character info screen when its singleton is set.
                if (CharacterInfoView.Instance != null)
                {
                    ContextManager.Instance.Pop();
                }
            });
            cancelButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        //进入
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // Reads the static instance, so the context must be constructed before this view
            // enters.
            characterData = HeroFirePopupContext.Instance.characterData;
            nameText.text = characterData.name;
        }

        //退出
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        //暂停（上面弹出视图）
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        //继续（上面弹出视图消失，重新练级）
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }
    }
}
