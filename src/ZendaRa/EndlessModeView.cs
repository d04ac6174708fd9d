/*
 * Sets up the endless mode menu, whose three buttons start a new run, continue a saved run or
 * enter the peak run, all driven by the shared mission config. InitOnce caches each child
 * component by a fixed path. It then locks the continue and peak buttons from the saved day counts
 * and swaps the caption, reward and first-win art for the current language. Each start button
 * writes the game mode and run type into the same config object and then pushes a combat context,
 * which finds those fields already set. Quit pops this context; pausing destroys the view object,
 * while enter and resume only show it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="EndlessModeContext"/>
    /// </summary>
    public class EndlessModeView : BaseView
    {
        //返回
        private Button quit;
        //重新开始
        private Button restart;
        //继续
        private Button continuee;
        //巅峰
        private Button peak;
        private Text continueWaves;
        private Text peakWaves;


        //国际化
        private GameObject restart_Global;
        private GameObject continue_Global;
        private GameObject peak_Global;
        private Image restartImg;
        private Image continueImg;
        private Image peakImg;

        private GameObject restart_reward_Global;
        private GameObject continue_reward_Global;
        private GameObject peak_reward_Global;
        private Image restart_reward_Img;
        private Image continue_reward_Img;
        private Image peak_reward_Img;

        //国际化适配记录通关奖励
        private GameObject firstWin_restart_Global;
        private Image firstWin_restert_Img;
        private GameObject firstWin_continue_Global;
        private Image firstWin_continue_Img;
        private GameObject firstWin_peak_Global;
        private Image firstWin_peak_Img;

        //遮罩层
        private GameObject continueMasks;
        private GameObject peakMasks;
        private GameObject continueWavesText;
        private GameObject peakWavesText;

        private GameObject lock_continue;
        private GameObject lock_peak;

        MissionConfig missionConfig;

        /// <summary>
        /// Every lookup below uses a fixed child path, so renaming a child in the prefab makes Find
        /// return null, and the following GetComponent or .gameObject access then throws.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();
            quit = transform.Find("Quit").GetComponent<Button>();
            restart = transform.Find("MissionViewBG/Restart").GetComponent<Button>();
            continuee = transform.Find("MissionViewBG/Continue").GetComponent<Button>();
            peak = transform.Find("MissionViewBG/Peak").GetComponent<Button>();
            continueWaves = transform.Find("MissionViewBG/Continue/Text").GetComponent<Text>();
            peakWaves = transform.Find("MissionViewBG/Peak/Text").GetComponent<Text>();
            restart_Global = transform.Find("MissionViewBG/Restart/Restart_Global").gameObject;
            continue_Global = transform.Find("MissionViewBG/Continue/Continue_Global").gameObject;
            peak_Global = transform.Find("MissionViewBG/Peak/Continue_Global").gameObject;
            restartImg = transform.Find("MissionViewBG/Restart/Restart").GetComponent<Image>();
            continueImg = transform.Find("MissionViewBG/Continue/Continue").GetComponent<Image>();
            peakImg = transform.Find("MissionViewBG/Peak/Continue").GetComponent<Image>();

            restart_reward_Global = transform.Find("MissionViewBG/Restart/Reward_Global").gameObject;
            continue_reward_Global = transform.Find("MissionViewBG/Continue/Reward_Global").gameObject;
            peak_reward_Global = transform.Find("MissionViewBG/Peak/Reward_Global").gameObject;
            restart_reward_Img = transform.Find("MissionViewBG/Restart/Reward").GetComponent<Image>();
            continue_reward_Img = transform.Find("MissionViewBG/Continue/Reward").GetComponent<Image>();
            peak_reward_Img = transform.Find("MissionViewBG/Peak/Reward").GetComponent<Image>();

            firstWin_restart_Global = transform.Find("MissionViewBG/Restart/FirstWin_Global").gameObject;
            firstWin_restert_Img = transform.Find("MissionViewBG/Restart/FirstWin").GetComponent<Image>();
            firstWin_continue_Global = transform.Find("MissionViewBG/Continue/FirstWin_Global").gameObject;
            firstWin_continue_Img = transform.Find("MissionViewBG/Continue/FirstWin").GetComponent<Image>();
            firstWin_peak_Global = transform.Find("MissionViewBG/Peak/FirstWin_Global").gameObject;
            firstWin_peak_Img = transform.Find("MissionViewBG/Peak/FirstWin").GetComponent<Image>();

            continueMasks = transform.Find("MissionViewBG/Continue/Masks").gameObject;
            peakMasks = transform.Find("MissionViewBG/Peak/Masks").gameObject;
            continueWavesText = transform.Find("MissionViewBG/Continue/Waves").gameObject;
            peakWavesText = transform.Find("MissionViewBG/Peak/Waves").gameObject;

            lock_continue = transform.Find("MissionViewBG/Continue/Lock").gameObject;
            lock_peak = transform.Find("MissionViewBG/Peak/Lock").gameObject;

            // The button handlers below write the mode fields into this cached config before
            // pushing combat.
            missionConfig = StrategyGameData.Instance.missionConfig;
            // Appending string.Empty turns the day count into its decimal text, so 12 becomes
            // "12".
            continueWaves.text = missionConfig.EndlessModeDay + string.Empty;
            peakWaves.text = missionConfig.EndlessModeRewardToDay + string.Empty;
            
            // Counts below 9 lock the continue button. With 8, the mask and lock are shown, both
            // wave labels are hidden and clicks are disabled. With 9 or more, only the mask and
            // lock are hidden, and the labels and interactable flag stay as the prefab set them.
            if (missionConfig.EndlessModeDay < 9)
            {
                continueMasks.SetActive(true);
                lock_continue.SetActive(true);
                continueWavesText.SetActive(false);
                continueWaves.gameObject.SetActive(false);
                continuee.interactable = false;
            }
            else
            {
                continueMasks.SetActive(false);
                lock_continue.SetActive(false);
             }

            // The peak button follows the same rule, but it is keyed on EndlessModeRewardToDay
            // rather than the current day, so the two buttons unlock independently.
            if (missionConfig.EndlessModeRewardToDay < 9)
            {
                peakMasks.SetActive(true);
                lock_peak.SetActive(true);
                peakWavesText.SetActive(false);
                peakWaves.gameObject.SetActive(false);
                peak.interactable = false;
            }
            else
            {
                peakMasks.SetActive(false);
                lock_peak.SetActive(false);
            }

            LanguageType type = LTLocalization.LanguageType;

            // Every image is shown and every _Global object is hidden first, so the switch below
            // only has to flip them for languages other than EN and CN.
            restartImg.gameObject.SetActive(true);
            continueImg.gameObject.SetActive(true);
            peakImg.gameObject.SetActive(true);

            restart_reward_Img.gameObject.SetActive(true);
            continue_reward_Img.gameObject.SetActive(true);
            peak_reward_Img.gameObject.SetActive(true);

            firstWin_restert_Img.gameObject.SetActive(true);
            firstWin_continue_Img.gameObject.SetActive(true);
            firstWin_peak_Img.gameObject.SetActive(true);

            restart_Global.SetActive(false);
            continue_Global.SetActive(false);
            peak_Global.SetActive(false);

            restart_reward_Global.SetActive(false);
            continue_reward_Global.SetActive(false);
            peak_reward_Global.SetActive(false);

            firstWin_restart_Global.SetActive(false);
            firstWin_continue_Global.SetActive(false);
            firstWin_peak_Global.SetActive(false);

            // EN and CN load localized sprites from Resources; the CN first-win sprite carries a
            // _cn suffix and the EN one does not. Any other language hides all sprite images and
            // shows the _Global objects instead.
            switch (type)
            {
                case LanguageType.EN:
                    restartImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/START");
                    continueImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/CONTINUE");
                    peakImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/PEAK");

                    firstWin_restert_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Clearance");
                    firstWin_continue_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Clearance");
                    firstWin_peak_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Clearance");

                    restart_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Reward");
                    continue_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Reward");
                    peak_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Reward");

                    break;
                case LanguageType.CN:
                    restartImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/START");
                    continueImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/CONTINUE");
                    peakImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/PEAK");

                    firstWin_restert_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Clearance_cn");
                    firstWin_continue_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Clearance_cn");
                    firstWin_peak_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Clearance_cn");

                    restart_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Reward");
                    continue_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Reward");
                    peak_reward_Img.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/Reward");

                    break;
                // The sprites are not replaced here because these images are hidden.
                default:
                    restartImg.gameObject.SetActive(false);
                    continueImg.gameObject.SetActive(false);
                    peakImg.gameObject.SetActive(false);

                    firstWin_restert_Img.gameObject.SetActive(false);
                    firstWin_continue_Img.gameObject.SetActive(false);
                    firstWin_peak_Img.gameObject.SetActive(false);

                    restart_reward_Img.gameObject.SetActive(false);
                    continue_reward_Img.gameObject.SetActive(false);
                    peak_reward_Img.gameObject.SetActive(false);

                    restart_Global.SetActive(true);
                    continue_Global.SetActive(true);
                    peak_Global.SetActive(true);

                    restart_reward_Global.SetActive(true);
                    continue_reward_Global.SetActive(true);
                    peak_reward_Global.SetActive(true);

                    firstWin_restart_Global.SetActive(true);
                    firstWin_continue_Global.SetActive(true);
                    firstWin_peak_Global.SetActive(true);

                    break;
            }
            // SetNativeSize runs after the sprite swap, so each image takes the pixel size of its
            // new sprite; in the default case it resizes hidden images.
            restartImg.SetNativeSize();
            continueImg.SetNativeSize();
            peakImg.SetNativeSize();

            firstWin_restert_Img.SetNativeSize();
            // The first-win images keep their native size but get a local scale of 0.7 on x and y,
            // so they show at 70% of their sprite's pixel size.
            firstWin_restert_Img.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            firstWin_continue_Img.SetNativeSize();
            firstWin_continue_Img.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            firstWin_peak_Img.SetNativeSize();
            firstWin_peak_Img.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

            restart_reward_Img.SetNativeSize();
            continue_reward_Img.SetNativeSize();
            peak_reward_Img.SetNativeSize();


            // Plays the click tone and pops this context off the stack.
            quit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
            // Restart sets EndlessModeDay to 0 before pushing combat, so the saved continue
            // progress is gone as soon as a new run starts.
            restart.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                missionConfig.currentGameMode = GameMode.NEVER_END;
                missionConfig.curNeverModeType = NEVERMODETYPE.NEWSTART;
                missionConfig.EndlessModeDay = 0;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });
            // Continue leaves EndlessModeDay as it is; only the run type differs from restart.
            continuee.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                missionConfig.currentGameMode = GameMode.NEVER_END;
                missionConfig.curNeverModeType = NEVERMODETYPE.GOON;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });
            // Peak uses run type TOP and, like continue, leaves both day counts untouched.
            peak.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                missionConfig.currentGameMode = GameMode.NEVER_END;
                missionConfig.curNeverModeType = NEVERMODETYPE.TOP;
                ContextManager.Instance.Push(new CombatManagerViewContext());
            });
        }

        /// <summary>
        /// Only shows the object; the lock state and labels come from InitOnce.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the object but keeps it, unlike OnPause, which destroys it.
        /// </summary>
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the view while another context, such as combat, is pushed above it. The
        /// context manager makes it again on resume, so InitOnce reads the saved days afresh.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            Destroy(gameObject);
        }

        /// <summary>
        /// Reactivates the object without redoing the lock checks from InitOnce.
        /// </summary>
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
        }
    }
}
