/*
 * Builds the bounty mission picker. Awake finds the child controls by path, fills each
 * difficulty's reward texts from the profile's MissionDay and picks the title images by language,
 * and Start wires the buttons. Picking a difficulty writes mode FOR_GOLD and that difficulty into
 * StrategyGameData.Instance.missionConfig, then pushes a CombatManagerViewContext; quit pops this
 * view. The context lifecycle overrides only show or hide the GameObject, so the view is hidden
 * while paused under another context and shown again on resume.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class BountyMissionView : BaseView
    {
        private Button quit;
        private Button easy;
        private Button normal;
        private Button hard;

        Text easy_silver;
        Text easy_exp;
        Text normal_silver;
        Text normal_exp;
        Text hard_silver;
        Text hard_exp;

        Image easy_Title;
        Image normal_Title;
        Image hard_Title;

        GameObject easy_Title_Global;
        GameObject normal_Title_Global;
        GameObject hard_Title_Global;

        StrategyGameProfile profile;

        int missionDay;

        /// <summary>
        /// Every Find path must exist in the prefab, or GetComponent on a null Transform throws;
        /// the hard button's silver text sits at Tip1 while the other two use Tip. Awake runs once
        /// per component, so the reward numbers are fixed at that moment and are not refreshed if
        /// MissionDay changes later.
        /// </summary>
        void Awake()
        {
            quit = transform.Find("Quit").GetComponent<Button>();

            easy = transform.Find("MissionViewBG/Easy").GetComponent<Button>();
            normal = transform.Find("MissionViewBG/Normal").GetComponent<Button>();
            hard = transform.Find("MissionViewBG/Hard").GetComponent<Button>();

            easy_silver = transform.Find("MissionViewBG/Easy/Tip").GetComponent<Text>();
            easy_exp = transform.Find("MissionViewBG/Easy/Tip2").GetComponent<Text>();

            normal_silver = transform.Find("MissionViewBG/Normal/Tip").GetComponent<Text>();
            normal_exp = transform.Find("MissionViewBG/Normal/Tip2").GetComponent<Text>();

            hard_silver = transform.Find("MissionViewBG/Hard/Tip1").GetComponent<Text>();
            hard_exp = transform.Find("MissionViewBG/Hard/Tip2").GetComponent<Text>();

            easy_Title = transform.Find("MissionViewBG/Easy/Easy").GetComponent<Image>();
            normal_Title = transform.Find("MissionViewBG/Normal/Normal").GetComponent<Image>();
            hard_Title = transform.Find("MissionViewBG/Hard/Hard").GetComponent<Image>();

            easy_Title_Global = transform.Find("MissionViewBG/Easy/Easy_Global").gameObject;
            normal_Title_Global = transform.Find("MissionViewBG/Normal/Normal_Global").gameObject;
            hard_Title_Global = transform.Find("MissionViewBG/Hard/Hard_Global").gameObject;

            profile = StrategyGameData.Instance.profile;
            missionDay = profile.MissionDay;

            // Experience is the same for all three difficulties: 100 plus 10 per mission day, so
            // MissionDay 10 shows 200 on each button.
            easy_exp.text = (100 + missionDay * 10) + "";
            normal_exp.text = (100 + missionDay * 10) + "";
            hard_exp.text = (100 + missionDay * 10) + "";

            // Silver grows by 1, 1.5 and 2 per mission day, and the int cast truncates the float
            // sum: MissionDay 3 gives 63, 64 (64.5 cut down) and 66.
            easy_silver.text = (int)(60 + missionDay * 1f) + "";
            normal_silver.text = (int)(60 + missionDay * 1.5f) + "";
            hard_silver.text = (int)(60 + missionDay * 2f) + "";

            var type = LTLocalization.LanguageType;
            // All titles are reset to the image form first, so only the default branch has to
            // switch over to the _Global objects.
            easy_Title.gameObject.SetActive(true);
            normal_Title.gameObject.SetActive(true);
            hard_Title.gameObject.SetActive(true);
            easy_Title_Global.SetActive(false);
            normal_Title_Global.SetActive(false);
            hard_Title_Global.SetActive(false);
            switch (type)
            {
                case LanguageType.CN:
                    easy_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/EASY");
                    normal_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/NORMAL");
                    hard_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/HARD");
                    break;
                case LanguageType.EN:
                    easy_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/EASY");
                    normal_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/NORMAL");
                    hard_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/HARD");
                    break;
                // Any language other than CN and EN hides the image titles and shows the _Global
                // objects instead, leaving the image sprites as they were.
                default:
                    //Global尺寸调整
                    easy_Title.gameObject.SetActive(false);
                    normal_Title.gameObject.SetActive(false);
                    hard_Title.gameObject.SetActive(false);
                    easy_Title_Global.SetActive(true);
                    normal_Title_Global.SetActive(true);
                    hard_Title_Global.SetActive(true);
                    break;
            }
            // SetNativeSize sizes each image to the sprite it now holds; it also runs after the
            // default branch, where the images are hidden.
            easy_Title.SetNativeSize();
            normal_Title.SetNativeSize();
            hard_Title.SetNativeSize();
        }

        /// <summary>
        /// Listeners are added in Start, which Unity calls once per component, so they do not stack
        /// up when the view is entered again.
        /// </summary>
        void Start()
        {
            quit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });

            easy.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                // The mission settings go into the shared missionConfig before the push, so they
                // are already set when CombatManagerViewContext is created and pushed.
                StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.FOR_GOLD;
                StrategyGameData.Instance.missionConfig.difficulty = BountyDifficulty.EASY;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });

            normal.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.FOR_GOLD;
                StrategyGameData.Instance.missionConfig.difficulty = BountyDifficulty.NORMAL;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });

            hard.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.FOR_GOLD;
                StrategyGameData.Instance.missionConfig.difficulty = BountyDifficulty.HARD;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });
        }

        public override void OnEnter(BaseContext context)
        {
			base.OnEnter(context);
            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
			base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Pausing hides the view, so none of it shows under the combat context pushed from a
        /// difficulty button; OnResume shows it again.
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
        }
    }
}
