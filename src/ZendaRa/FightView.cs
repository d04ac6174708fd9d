/*
 * The battle-screen view. InitOnce runs once: it finds every child widget by hierarchy path,
 * builds one manual-skill button per hero that has a manual attack, picks sprites or text labels
 * for the current language, and registers the button handlers and event listeners. After that,
 * Update recomputes each team's hit-point totals every frame, switches the right-hand bar to a
 * boss bar while an opponent is a boss, and refreshes the floating health bars and the skill
 * buttons. Other code drives the wave banner, the countdown and the floating bars through the
 * public methods. The event handlers show the dodge prompt or push result contexts onto the
 * ContextManager stack, and OnDestroy removes those listeners.
 */
namespace ZendaRa
{
    using DG.Tweening;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class FightView : BaseView
    {
        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy, so it is null before the view wakes and
        /// after it is destroyed.
        /// </summary>
        public static FightView Instance;

        #region Public variables

        /// <summary>
        /// Current speed multiplier. The quick button cycles it through 1, 2 and 4. OnResume passes
        /// it to TimeManager.UnPause, so the chosen speed survives a pause or shop screen.
        /// </summary>
        public int gameSpeed = 1;

        #endregion



        #region Private member variable

        /// <summary>
        /// Loaded once in InitOnce and instantiated once per hero that has a manual attack.
        /// </summary>
        private const string skillPrefabPath = "View/FightScene/ManualSkillButton";

        private List<ManualSkillButton> manualSkillButtonList;
        /// <summary>
        /// Counted in InitOnce with the same ManualAttackIndex != -1 test used to build
        /// manualHeroes, so it equals that list's length and the button loop stays in range.
        /// </summary>
        private int manualSkillCount = 0;
        /// <summary>
        /// Seconds between visibility toggles while the wave banner flashes in ShowCurrentWave.
        /// </summary>
        private float waveFlashTime = 0.4f;
        /// <summary>
        /// Set by SetCurrentWave. ShowCurrentWave splits it into a flashing phase and a steady
        /// phase.
        /// </summary>
        private float waveTotalTime = 0;
        /// <summary>
        /// Pool key used by GiveCharacterBloodProgressBar to fetch a per-character health bar.
        /// </summary>
        private string bloodProgressBarPath = "View/FightScene/BloodProgressBar";

        //=============================顶栏UI==============================
        private Text wave;
        private GameObject warning, waveGO, wavesGO;
        private Image warningImg, waveGOImg, wavesGOImg, crouchImg, hideImg, jumpImg;
        private Text remainTimeText;
        private GameObject infinity;
        private Button pause;
        private Image blood_left;
        private Image blood_right;
        private Button quick;
        private Image quickRate2;
        private Image quickRate4;
        private Text layer;
        /// <summary>
        /// Boss hit-point bar. Update fills it from the boss's Blood and MaxBlood and shows it in
        /// place of the right-hand team bar.
        /// </summary>
        private BossBloodProgressBar BBPB;
        private TotalBloodProgressBar TBPB_left;
        private TotalBloodProgressBar TBPB_right;
        private Image magic;
        private GameObject blood_Right;
        private GameObject blood_Boss;
        private BossBlueProgressBar BossBluePB;
        //================================================================

        //============================跳防翻滚UI===========================
        private Image sword;
        private GameObject jump;
        private GameObject crouch;
        private GameObject hide;
        private GameObject jumpBar;
        private ParticleSystem UI_Scene_BossSkillWarning;
        private GameObject TipBG, yes;
        private Image figure, skillTip;
        private Button nomore;
        private GameObject knife;
        /// <summary>
        /// Sprite path chosen per language in InitOnce. GotoCongratulationView passes it as the
        /// extra image on the gold reward. Every language except CN uses the en path.
        /// </summary>
        private string shouCiTongGuanImagePath;
        //================================================================

        //==========================Global多语言==========================
        private GameObject battleMask;
        /// <summary>
        /// Text-based replacements for the warning, wave and dodge images. They are shown only for
        /// languages other than CN and EN.
        /// </summary>
        private GameObject warning_global, warningArea, wave_global, jump_global;
        private Image bo;
        //================================================================

        private List<Character> playerTeamList;
        private List<Character> opponentTeamList;
        private List<BloodProgressBar> bloodProgressBarList;
        /// <summary>
        /// Zero-based wave index. ShowCurrentWave displays it plus one.
        /// </summary>
        private int currentWave = 0;
        private int remainTime = 0;
        /// <summary>
        /// Gray material created with new Material in InitOnce. It is applied to the quick button
        /// while the speed-up is not owned and destroyed in OnDestroy, because runtime-created
        /// materials are not released with the GameObject.
        /// </summary>
        private Material material;
        /// <summary>
        /// These four accumulators are rebuilt inside every Update and reset to zero at its end, so
        /// between frames they always hold zero.
        /// </summary>
        private float allPlayerTotalBlood = 0;
        private float allOpponentTotalBlood = 0;
        private float allPlayerCurrentBlood = 0;
        private float allOpponentCurrentBlood = 0;
        /// <summary>
        /// One entry per player team member, built in InitOnce. Update does nothing while this is
        /// null, which keeps it idle until InitOnce has run.
        /// </summary>
        private FightCharacter[] fightCharacter;
        /// <summary>
        /// Hands out consecutive positions 0, 1, 2… to characters whose first attack is
        /// DIAN_ACTIVE, in team order.
        /// </summary>
        private int skillPositionId = 0;
        /// <summary>
        /// Sword slide created anew by each OnAvoidAttackStart. Its completion callback rewinds it
        /// so the sword returns to its start position.
        /// </summary>
        Tween tween;
        Tween tween_figure;
        /// <summary>
        /// Local-space end point of the sword slide. tweenTime scales the event's time: an event
        /// time of 2 gives a 4.468-second slide.
        /// </summary>
        Vector3 tweenFinishPoint = new Vector3(187, 17, 0);
        float tweenTime = 2.234f;
        Vector3 tweenFinishPoint_figure = new Vector3(187, 17, 0);
        float tweenTime_figure = 1f;
        /// <summary>
        /// Shader.Find name used to build the gray material.
        /// </summary>
        private string shaderPath = "UIs/DefaultGray";
        #endregion

        #region Private functions

        /// <summary>
        /// Last view to wake becomes the static Instance.
        /// </summary>
        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Removes the four listeners InitOnce added, using the same method groups so the removals
        /// match. The gray material is destroyed explicitly here.
        /// </summary>
        private void OnDestroy()
        {
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.CHARACTER_AVOID_ATTACK_START,OnAvoidAttackStart);
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GAME_END_WIN, GotoWinView);
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GAME_END_FAIL, GotoFailView);
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GAME_PAUSE_ENDLESS, GotoCongratulationView);
            Destroy(material);
            Instance = null;
        }

        /// <summary>
        /// Starts the coroutine by string name so that StopCoroutine("ShowKnife") can address it.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            StartCoroutine("ShowKnife");
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The view is hidden while another context is paused over it, and OnResume shows it again.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores time at the stored gameSpeed rather than 1. It also rechecks the purchase flag,
        /// so owning the speed-up by the time this view resumes removes the gray material from the
        /// quick button.
        /// </summary>
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
            Singleton<TimeManager>.Instance.UnPause(gameSpeed);
            if (StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2)
            {
                quick.GetComponent<Image>().material = null;
            }
        }

        /// <summary>
        /// Opening animation. It waits 1.5 s, then shows the knife for 1.5 s while the pause and
        /// quick buttons are disabled, so neither can be pressed during that window.
        /// </summary>
        private IEnumerator ShowKnife()
        {
            knife.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            AudioManager.Instance.PlayTone(ToneType.UI_StartAnimation);
            knife.SetActive(true);
            pause.interactable = false;
            quick.interactable = false;
            yield return new WaitForSeconds(1.5f);
            knife.SetActive(false);
            pause.interactable = true;
            quick.interactable = true;
            this.StopCoroutine("ShowKnife");
        }

        /// <summary>
        /// Every lookup below uses a fixed hierarchy path. If a child is renamed or moved, Find
        /// returns null and the following .gameObject or GetComponent call throws.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            for (int i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++)
            {
                if (CharacterLoader.Instance.PlayerTeamList[i].BasicAttacks.ManualAttackIndex != -1)
                {
                    manualSkillCount++; 
                }
            }

            // Uses the same predicate as the counting loop above, so manualHeroes.Count equals
            // manualSkillCount.
            var manualHeroes = CharacterLoader.Instance.PlayerTeamList.FindAll(c => c.BasicAttacks.ManualAttackIndex != -1);
            manualSkillButtonList = new List<ManualSkillButton>();
            Transform skillArea = transform.Find("SkillArea");
            GameObject skillButtonPrefab = Resources.Load(skillPrefabPath) as GameObject;
            for (int i = 0; i < manualSkillCount; i++)
            {
                GameObject go = Instantiate(skillButtonPrefab, Vector3.zero, Quaternion.identity);
                // SetParent keeps the world transform by default, which alters the local scale.
                // That is why localScale is reset to one on the next line.
                go.transform.SetParent(skillArea);
                go.transform.localScale= Vector3.one;
                go.name = "ManualSkillButton" + i;
                // Buttons are filled in reverse order. Button i gets
                // manualHeroes[manualSkillCount - 1 - i], so with 3 skills button 0 takes index
                // 2 and button 2 takes index 0.
                go.GetComponent<ManualSkillButton>().Init(manualHeroes[manualSkillCount - 1 - i]);
                manualSkillButtonList.Add(go.GetComponent<ManualSkillButton>());
            }

            //===================================顶栏-start===================================
            warningArea = transform.Find("Warning").gameObject;
            wave = transform.Find("Warning/Text").GetComponent<Text>();
            warning = transform.Find("Warning/Warning").gameObject;
            waveGO = transform.Find("Warning/Wave").gameObject;
            wavesGO = transform.Find("Warning/Waves").gameObject;
            remainTimeText = transform.Find("TopBar/Time").GetComponent<Text>();
            infinity = transform.Find("TopBar/Infinity").gameObject;
            pause = transform.Find("Stop").GetComponent<Button>();
            blood_left = transform.Find("TopBar/Blood_left/Blood").GetComponent<Image>();
            blood_right = transform.Find("TopBar/Blood_right/Blood").GetComponent<Image>();
            quick = transform.Find("Quick").GetComponent<Button>();
            quickRate2 = transform.Find("Quick/QuickRate2").GetComponent<Image>();
            quickRate4 = transform.Find("Quick/QuickRate4").GetComponent<Image>();
            layer = transform.Find("TopBar/Blood_Boss/Layer").GetComponent<Text>();
            BBPB = transform.Find("TopBar/Blood_Boss/Blood").GetComponent<BossBloodProgressBar>();
            magic = transform.Find("TopBar/Blood_Boss/Magic").GetComponent<Image>();
            blood_Right = transform.Find("TopBar/Blood_right").gameObject;
            blood_Boss = transform.Find("TopBar/Blood_Boss").gameObject;
            TBPB_left = transform.Find("TopBar/Blood_left/Blood").GetComponent<TotalBloodProgressBar>();
            TBPB_right = transform.Find("TopBar/Blood_right/Blood").GetComponent<TotalBloodProgressBar>();
            BossBluePB = transform.Find("TopBar/Blood_Boss/Magic").GetComponent<BossBlueProgressBar>();
            //===================================顶栏-end===================================

            //===================================跳防翻滚-start==============================
            sword = transform.Find("JumpBar/Sword").GetComponent<Image>();
            jump = transform.Find("JumpBar/Jump").gameObject;
            crouch = transform.Find("JumpBar/Crouch").gameObject;
            hide = transform.Find("JumpBar/Hide").gameObject;
            jumpBar = transform.Find("JumpBar").gameObject;
            //===================================跳防翻滚-end=================================

            battleMask= transform.Find("BattleMask").gameObject;
            knife= transform.Find("UI_StartBattle").gameObject;

            //===================================Global多语言-start===================================
            warning_global = transform.Find("Warning/Warning_Global").gameObject;
            wave_global = transform.Find("Warning/Wave_Global").gameObject;
            jump_global = transform.Find("JumpBar/Jump_Global").gameObject;
            UI_Scene_BossSkillWarning = transform.Find("UI_Scene_BossSkillWarning").GetComponent<ParticleSystem>();
            TipBG = transform.Find("JumpBar/TipBG").gameObject;
            yes = transform.Find("JumpBar/Yes").gameObject;
            figure = transform.Find("JumpBar/Figure").GetComponent<Image>();
            skillTip = transform.Find("JumpBar/SkillTip").GetComponent<Image>();
            nomore = transform.Find("JumpBar/Nomore").GetComponent<Button>();
            bo = transform.Find("Warning/bo").GetComponent<Image>();
            UI_Scene_BossSkillWarning.gameObject.SetActive(false);
            // Only one gray material exists per view. OnDestroy frees it.
            material = new Material(Shader.Find(shaderPath));
            warningImg = warning.GetComponent<Image>();
            waveGOImg = waveGO.GetComponent<Image>();
            wavesGOImg = wavesGO.GetComponent<Image>();
            jumpImg = jump.GetComponent<Image>();
            hideImg = hide.GetComponent<Image>();
            crouchImg = crouch.GetComponent<Image>();

            Singleton<XJEventManager>.Instance.AddListener(XJEventType.GAME_END_WIN, GotoWinView);
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.GAME_END_FAIL, GotoFailView);
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.GAME_PAUSE_ENDLESS, GotoCongratulationView);

            // The quick button looks gray until the speed-up purchase flag is set.
            if (StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2)
            {
                quick.GetComponent<Image>().material = null;
            }
            else
            {
                quick.GetComponent<Image>().material = material;
            }

            // The key is what matters: OnAvoidAttackStart tests only HasKey("NeverRemind"), so any
            // stored value suppresses the tips. The check mark appears and CloseTip hides the
            // whole tip one second later.
            nomore.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                PlayerPrefs.SetInt("NeverRemind", 1);
                yes.gameObject.SetActive(true);
                StartCoroutine("CloseTip");
            });

            // Everything is first reset to image mode with opaque wave images, and the switch
            // below then adjusts the set for the current language.
            warning_global.SetActive(false);
            wave_global.SetActive(false);
            jump_global.SetActive(false);
            warningImg.gameObject.SetActive(true);
            waveGOImg.gameObject.SetActive(true);
            wavesGOImg.gameObject.SetActive(true);
            jumpImg.gameObject.SetActive(true);
            hideImg.gameObject.SetActive(true);
            crouchImg.gameObject.SetActive(true);
            waveGOImg.color = Color.white;
            wavesGOImg.color = Color.white;
            // CN shows the bo image and makes the wave/waves images transparent without
            // deactivating them. EN loads its own wave sprites. Every other language hides the
            // images and uses the text-based _global objects instead.
            switch (LTLocalization.LanguageType)
            {
                case LanguageType.CN:
                    warningImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_WARNING");
                    jumpImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_Jump");
                    hideImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_Hide");
                    crouchImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_Invincible");
                    shouCiTongGuanImagePath = "Texture/LanguageProfile/cn/Clearance_cn";
                    bo.gameObject.SetActive(true);
                    waveGOImg.color = Color.clear;
                    wavesGOImg.color = Color.clear;
                    break;
                case LanguageType.EN:
                    warningImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/WARNING!");
                    waveGOImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/wave");
                    wavesGOImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/waves");
                    jumpImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/Jump");
                    hideImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/Hide");
                    crouchImg.sprite= Resources.Load<Sprite>("Texture/LanguageProfile/en/Invincible");
                    shouCiTongGuanImagePath = "Texture/LanguageProfile/en/Clearance";
                    bo.gameObject.SetActive(false);
                    break;
                default:
                    warning_global.SetActive(true);
                    wave_global.SetActive(true);
                    jump_global.SetActive(true);
                    warningImg.gameObject.SetActive(false);
                    waveGOImg.gameObject.SetActive(false);
                    wavesGOImg.gameObject.SetActive(false);
                    jumpImg.gameObject.SetActive(false);
                    hideImg.gameObject.SetActive(false);
                    crouchImg.gameObject.SetActive(false);
                    shouCiTongGuanImagePath = "Texture/LanguageProfile/en/Clearance";
                    bo.gameObject.SetActive(false);
                    break;
            }

            // Resizes each image to its newly assigned sprite. Without this, the old rect size
            // would stretch the new art.
            warningImg.SetNativeSize();
            waveGOImg.SetNativeSize();
            wavesGOImg.SetNativeSize();
            jumpImg.SetNativeSize();
            hideImg.SetNativeSize();
            crouchImg.SetNativeSize();

            //===================================Global多语言-end=====================================

            fightCharacter = new FightCharacter[CharacterLoader.Instance.PlayerTeamList.Count];
            for (int i = 0; i < fightCharacter.Length; i++)
            {
                fightCharacter[i] = new FightCharacter(CharacterLoader.Instance.PlayerTeamList[i], CharacterLoader.Instance.PlayerTeamList[i].BasicAttacks, false, false, -1, 0, 0);
                if (CharacterLoader.Instance.PlayerTeamList[i].BasicAttacks.attacks[0].attackType == AttackType.DIAN_ACTIVE)
                {
                    fightCharacter[i].hasManualSkill = true;
                    fightCharacter[i].oppositeSkillPosition = skillPositionId;
                    // The remaining and maximum cooldown both start from the first cooldown timer,
                    // so the skill starts on a full cooldown.
                    fightCharacter[i].cooldownTimeRemain = CharacterLoader.Instance.PlayerTeamList[i].BasicAttacks.CooldownTimers[0];
                    fightCharacter[i].cooldownTimeMax = fightCharacter[i].cooldownTimeRemain;
                    skillPositionId++;
                }
            }

            // These hold the loader's own list references, so Update sees opponents that are added
            // or removed later.
            playerTeamList = CharacterLoader.Instance.PlayerTeamList;
            opponentTeamList = CharacterLoader.Instance.OpponentTeamList;
            // Starting state: no time text, no infinity mark, no wave banner, team bar instead of
            // boss bar, and dodge bar hidden until an avoid event arrives.
            remainTimeText.text = string.Empty;
            infinity.SetActive(false);
            warningArea.SetActive(false);

            blood_Boss.SetActive(false);
            blood_Right.SetActive(true);
            jumpBar.SetActive(false);

            // Listeners are added on every call, so RegistButton must run only once. Here, that
            // happens inside InitOnce.
            RegistButton();
            bloodProgressBarList = new List<BloodProgressBar>();
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.CHARACTER_AVOID_ATTACK_START, OnAvoidAttackStart);
        }

        /// <summary>
        /// Started from the nomore button. After one second it hides the tip figure, text,
        /// background and both buttons.
        /// </summary>
        IEnumerator CloseTip()
        {
            yield return new WaitForSeconds(1f);
            nomore.gameObject.SetActive(false);
            figure.gameObject.SetActive(false);
            skillTip.gameObject.SetActive(false);
            TipBG.gameObject.SetActive(false);
            yes.gameObject.SetActive(false);
            this.StopCoroutine("CloseTip");
        }

        /// <summary>
        /// Expects AvoidAttackStartEventArgs. With any other args type, the as-cast yields null and
        /// reading avoidType throws.
        /// </summary>
        private void OnAvoidAttackStart(System.Object sender, EventArgs e)
        {
            var eventArgs = (e as AvoidAttackStartEventArgs);
            LanguageType languageType= LTLocalization.LanguageType;

            jumpBar.SetActive(true);
            AudioManager.Instance.PlayTone(ToneType.UI_Alarm);
            UI_Scene_BossSkillWarning.gameObject.SetActive(true);
            // Each branch hides all three action icons and then either writes localized text into
            // jump_global (for the eight listed languages) or shows the one icon that matches the
            // avoid type. Tip sprites 0, 1 and 2 correspond to JUMP, CROUCH and HIDE.
            switch (eventArgs.avoidType)
            {
                case AttackAvoidType.JUMP:
                    jump.SetActive(false); 
                    crouch.SetActive(false);
                    hide.SetActive(false);
                    switch (languageType)
                    {
                        case LanguageType.FR:
                        case LanguageType.GE:
                        case LanguageType.IT:
                        case LanguageType.RU:
                        case LanguageType.SP:
                        case LanguageType.PT:
                        case LanguageType.TA:
                        case LanguageType.TK:
                            jump_global.GetComponent<Text>().text = LTLocalization.GetText("289");
                            break;
                        default:
                            jump.SetActive(true);
                            break;
                    }
                    // The tip with its pulsing figure appears until the player taps nomore, which
                    // stores the NeverRemind key.
                    if (!PlayerPrefs.HasKey("NeverRemind"))
                    {
                        figure.gameObject.SetActive(true);
                        skillTip.gameObject.SetActive(true);
                        TipBG.gameObject.SetActive(true);
                        yes.gameObject.SetActive(false);
                        nomore.gameObject.SetActive(true);
                        skillTip.sprite = ZendaRaData.Instance.UISpriteArray.fightViewSpriteArray[0];
                    }
                    else
                    {
                        nomore.gameObject.SetActive(false);
                        figure.gameObject.SetActive(false);
                        skillTip.gameObject.SetActive(false);
                        TipBG.gameObject.SetActive(false);
                        yes.gameObject.SetActive(false);
                    }
                    break;
                case AttackAvoidType.CROUCH:
                    jump.SetActive(false);
                    crouch.SetActive(false);
                    hide.SetActive(false);
                    switch (languageType)
                    {
                        case LanguageType.FR:
                        case LanguageType.GE:
                        case LanguageType.IT:
                        case LanguageType.RU:
                        case LanguageType.SP:
                        case LanguageType.PT:
                        case LanguageType.TA:
                        case LanguageType.TK:
                            jump_global.GetComponent<Text>().text = LTLocalization.GetText("290");
                            break;
                        default:
                            crouch.SetActive(true);
                            break;
                    }

                    if (!PlayerPrefs.HasKey("NeverRemind"))
                    {
                        figure.gameObject.SetActive(true);
                        skillTip.gameObject.SetActive(true);
                        TipBG.gameObject.SetActive(true);
                        yes.gameObject.SetActive(false);
                        nomore.gameObject.SetActive(true);
                        skillTip.sprite = ZendaRaData.Instance.UISpriteArray.fightViewSpriteArray[1];
                    }
                    else
                    {
                        nomore.gameObject.SetActive(false);
                        figure.gameObject.SetActive(false);
                        skillTip.gameObject.SetActive(false);
                        TipBG.gameObject.SetActive(false);
                        yes.gameObject.SetActive(false);
                    }
                    break;
                case AttackAvoidType.HIDE:
                    jump.SetActive(false);
                    crouch.SetActive(false);
                    hide.SetActive(false);
                    switch (languageType)
                    {
                        case LanguageType.FR:
                        case LanguageType.GE:
                        case LanguageType.IT:
                        case LanguageType.RU:
                        case LanguageType.SP:
                        case LanguageType.PT:
                        case LanguageType.TA:
                        case LanguageType.TK:
                            jump_global.GetComponent<Text>().text = LTLocalization.GetText("291");
                            break;
                        default:
                            hide.SetActive(true);
                            break;
                    }

                    if (!PlayerPrefs.HasKey("NeverRemind"))
                    {
                        figure.gameObject.SetActive(true);
                        skillTip.gameObject.SetActive(true);
                        TipBG.gameObject.SetActive(true);
                        yes.gameObject.SetActive(false);
                        nomore.gameObject.SetActive(true);
                        skillTip.sprite = ZendaRaData.Instance.UISpriteArray.fightViewSpriteArray[2];
                    }
                    else
                    {
                        nomore.gameObject.SetActive(false);
                        figure.gameObject.SetActive(false);
                        skillTip.gameObject.SetActive(false);
                        TipBG.gameObject.SetActive(false);
                        yes.gameObject.SetActive(false);
                    }
                    break;
            }
             // The sword slides linearly to tweenFinishPoint over eventArgs.time × 2.234 seconds.
             // When it finishes, it rewinds and hides the dodge bar and the warning particles.
             tween = sword.rectTransform.DOLocalMove(tweenFinishPoint, eventArgs.time * tweenTime);
             tween.SetEase(Ease.Linear);
             tween.OnComplete(() =>
             {
                 tween.Rewind();
                 jumpBar.SetActive(false);
                UI_Scene_BossSkillWarning.gameObject.SetActive(false);
            });

            if (!PlayerPrefs.HasKey("NeverRemind"))
            {
                // The figure shrinks to 0.8 and grows back indefinitely (loops = -1, Yoyo) while
                // the tip is shown.
                tween_figure = figure.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.3f);
                tween_figure.SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Compares the top context's type name so a win screen is not pushed over a fail or
        /// statistics screen that is already showing.
        /// </summary>
        private void GotoWinView(System.Object sender, EventArgs e)
        {
            if (!Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.FailContext") && !Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.StatisticalContext"))
            {
                Singleton<ContextManager>.Instance.Push(new WinContext());
            }
        }

        /// <summary>
        /// Mirror of GotoWinView: no fail screen is pushed over a win or statistics screen.
        /// </summary>
        private void GotoFailView(System.Object sender, EventArgs e)
        {
            if (!Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.WinContext") && !Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.StatisticalContext"))
            {
                Singleton<ContextManager>.Instance.Push(new FailContext());
            }
        }

        /// <summary>
        /// The items are pushed right after the context, so CongratulationView_Endless.Instance
        /// must already exist once Push returns.
        /// </summary>
        private void GotoCongratulationView(System.Object sender, EventArgs e)
        {
            MissionConfig missionConfig = StrategyGameData.Instance.missionConfig;
            Singleton<ContextManager>.Instance.Push(new CongratulationContext_Endless());

            CongratulationView_Endless.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/icon_heal"), (int)ItemType.HEAL_SCORE, 1, true);
            // Experience grows by 100 per endless day. Day 3 gives 400 + 300 = 700.
            CongratulationView_Endless.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/icon_exp"), (int)ItemType.EXP, 400 + missionConfig.EndlessModeDay * 100, true);
            if (missionConfig.EndlessModeDay >= missionConfig.EndlessModeRewardToDay)
            {
                // Gold is day/2 rounded half up, plus one. Day 3 gives (int)(1.5 + 0.5) + 1 = 3,
                // and day 4 gives (int)(2.5) + 1 = 3.
                CongratulationView_Endless.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/gold"), (int)ItemType.GOLD, (int)(missionConfig.EndlessModeDay * 1f / 2 + 0.5f) + 1, true, Resources.Load<Sprite>(shouCiTongGuanImagePath));
                
            }
            
        }

        /// <summary>
        /// The per-frame refresh. Floating bars come first, then the team totals, the boss bar and
        /// finally the skill buttons.
        /// </summary>
        private void Update()
        {
            if(fightCharacter != null)
            {
                for (int i = 0; i < bloodProgressBarList.Count; i++)
                {
                    bloodProgressBarList[i].RefreshProgress();
                }

                for (int i = 0; i < fightCharacter.Length; i++)
                {
                    // Player totals come from the fightCharacter array fixed in InitOnce. Opponent
                    // totals come from the live opponent list.
                    allPlayerCurrentBlood += fightCharacter[i].character.Blood;
                    allPlayerTotalBlood += fightCharacter[i].character.MaxBlood;
                }

                // Becomes true if any opponent is a boss. With several bosses, the last one in the
                // list sets the boss bar values.
                bool isBoss = false;
                for (int i = 0; i < opponentTeamList.Count; i++)
                {
                    allOpponentCurrentBlood += opponentTeamList[i].Blood;
                    allOpponentTotalBlood += opponentTeamList[i].MaxBlood;
                    if (opponentTeamList[i].IsBoss)
                    {
                        blood_Boss.SetActive(true);
                        blood_Right.SetActive(false);
                        layer.text= "x"+BBPB.GetCurrentLayer();
                        BBPB.bloodMax = opponentTeamList[i].MaxBlood;
                        BBPB.blood = opponentTeamList[i].Blood;
                        // The boss bar is always told it has 10 layers.
                        BBPB.TotalLayer = 10;
                        // The blue bar is bound to a boss only on its first appearance. After that
                        // it only refreshes.
                        if (BossBluePB.instance == null)
                        {
                            BossBluePB.Init(opponentTeamList[i]);
                        }
                        BossBluePB.RefreshProgress();
                        isBoss = true;
                    }
                }

                // Without a boss this frame, the normal right-hand bar comes back and the layer
                // text is cleared.
                if (!isBoss)
                {
                    blood_Boss.SetActive(false);
                    blood_Right.SetActive(true);
                    layer.text = string.Empty;
                }

                TBPB_left.blood = allPlayerCurrentBlood;
                TBPB_left.bloodMax = allPlayerTotalBlood;
                TBPB_right.blood = allOpponentCurrentBlood;
                TBPB_right.bloodMax = allOpponentTotalBlood;
                // The accumulators are cleared after being copied into the bars, so the next frame
                // sums from zero instead of adding onto this frame's totals.
                allPlayerCurrentBlood = 0;
                allPlayerTotalBlood = 0;
                allOpponentCurrentBlood = 0;
                allOpponentTotalBlood = 0;

                for (int i = 0; i < manualSkillButtonList.Count; i++)
                {
                    manualSkillButtonList[i].Refresh();
                }
            }
        }

        /// <summary>
        /// The pause button pushes PauseContext and pauses time, and OnResume later restores
        /// gameSpeed. The quick button cycles speed when owned, otherwise it stops time and opens
        /// the speed-up shop.
        /// </summary>
        public void RegistButton()
        {
            pause.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new PauseContext());
                Singleton<TimeManager>.Instance.TogglePause(true);
            });

            quick.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                if (StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2)
                {
                    // Cycle 1 → 2 → 4 → 1. Any other stored value leaves the speed unchanged.
                    if (gameSpeed == 1)
                    {
                        SetGameSpeed(2);
                        gameSpeed = 2;
                    }
                    else if (gameSpeed == 2)
                    {
                        SetGameSpeed(4);
                        gameSpeed = 4;
                    }
                    else if (gameSpeed == 4)
                    {
                        SetGameSpeed(1);
                        gameSpeed = 1;
                    }
                }
                else
                {
                    // Time is set to 0 while the shop is shown. OnResume brings it back to
                    // gameSpeed.
                    Singleton<TimeManager>.Instance.UnPause(0);
                    Singleton<ContextManager>.Instance.Push(new UIShopHelpView_SpeedUpContext());
                }
            });
        }

        /// <summary>
        /// Shows the matching speed badge, sets TimeManager's speed and raises the tween speed of
        /// both team bars (0.05, 0.15, 0.3) so they keep pace. Values other than 1, 2 and 4 change
        /// nothing. The caller stores gameSpeed itself.
        /// </summary>
        public void SetGameSpeed(int speed)
        {
            switch (speed)
            {
                case 1:
                    quickRate2.gameObject.SetActive(false);
                    quickRate4.gameObject.SetActive(false);
                    Singleton<TimeManager>.Instance.UnPause(speed);
                    TBPB_left.TweenSpeed = 0.05f;
                    TBPB_right.TweenSpeed = 0.05f;
                    break;
                case 2:
                    quickRate2.gameObject.SetActive(true);
                    quickRate4.gameObject.SetActive(false);
                    Singleton<TimeManager>.Instance.UnPause(speed);
                    TBPB_left.TweenSpeed = 0.15f;
                    TBPB_right.TweenSpeed = 0.15f;
                    break;
                case 4:
                    quickRate2.gameObject.SetActive(false);
                    quickRate4.gameObject.SetActive(true);
                    Singleton<TimeManager>.Instance.UnPause(speed);
                    TBPB_left.TweenSpeed = 0.3f;
                    TBPB_right.TweenSpeed = 0.3f;
                    break;
            }
        }

        /// <summary>
        /// Both values are stored in fields before the coroutine starts, because the coroutine
        /// reads them from there.
        /// </summary>
        public void SetCurrentWave(int currentWave, float totalTime)
        {
            waveTotalTime = totalTime;
            this.currentWave = currentWave;
            StartCoroutine("ShowCurrentWave");
        }

        /// <summary>
        /// Wave 0 uses the singular wave image and later waves use the plural one. The banner
        /// flashes for about totalTime - 2 seconds and then stays steady for another totalTime - 2
        /// seconds.
        /// </summary>
        IEnumerator ShowCurrentWave()
        {
            warningArea.SetActive(true);
            if (currentWave == 0)
            {
                waveGO.SetActive(true);
                wavesGO.SetActive(false);
            }
            else
            {
                waveGO.SetActive(false);
                wavesGO.SetActive(true);
            }
            wave.text = (currentWave) + 1 + string.Empty;
            for (int i = 0; i < (waveTotalTime - 2) / waveFlashTime; i++)
            {
                if (!warningArea.activeSelf)
                {
                    warningArea.SetActive(true);
                }
                else
                {
                    warningArea.SetActive(false);
                }
                yield return new WaitForSeconds(waveFlashTime);
            }

            warningArea.SetActive(true);
            yield return new WaitForSeconds(waveTotalTime - 2);
            warningArea.SetActive(false);
            this.StopCoroutine("ShowCurrentWave");
        }

        /// <summary>
        /// At zero or below, this pushes the fail screen unless a win or statistics screen is
        /// already on top. It uses the same guard as GotoFailView.
        /// </summary>
        public void SetTimeRemain(int second)
        {
            remainTime = second;
            ShowTimeRemain();
            if (second <= 0)
            {
                if (!Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.WinContext") && !Singleton<ContextManager>.Instance.PeekOrNull().ToString().Equals("ZendaRa.StatisticalContext"))
                {
                    Singleton<ContextManager>.Instance.Push(new FailContext());
                }
            }
        }

        /// <summary>
        /// Endless mode shows the infinity mark instead of a countdown.
        /// </summary>
        private void ShowTimeRemain()
        {
            if (StrategyGameData.Instance.missionConfig.currentGameMode == GameMode.NEVER_END)
            {
                infinity.SetActive(true);
            }
            else
            {
                // Substring(3) drops the first three characters of the formatted time. If the
                // format is hh:mm:ss, only mm:ss remains.
                remainTimeText.text = Utility.GetFormatTime(remainTime).Substring(3);
            }
        }

        /// <summary>
        /// Once removed, Update no longer refreshes that bar.
        /// </summary>
        public void RemoveBloodProgressBarFromList(BloodProgressBar pb)
        {
            bloodProgressBarList.Remove(pb);
        }

        /// <summary>
        /// Fetches a bar from the pool, binds it to the character, parents it under this view and
        /// registers it for Update. The new bar gets an offset when an earlier bar already belongs
        /// to the same CharacterId. When it is the only bar, the loop body never runs and SetOffset
        /// is not called.
        /// </summary>
        public void GiveCharacterBloodProgressBar(Character character)
        {
            GameObject go = ResourceManager.Instance.GetObjectFromPool(bloodProgressBarPath, true, 8, typeof(BloodProgressBar));
            BloodProgressBar bp = go.GetComponent<BloodProgressBar>();
            bp.Init(character);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            bloodProgressBarList.Add(bp);
            for (int i = 0; i < (bloodProgressBarList.Count - 1); i++)
            {
                if (character.CharacterId == bloodProgressBarList[i].GetCharacter().CharacterId)
                {
                    bp.SetOffset(true);
                    break;
                }
                else
                {
                    bp.SetOffset(false);
                }
            }
        }

        /// <summary>
        /// Pops whatever context is currently on top of the stack.
        /// </summary>
        public void Pop()
        {
            Singleton<ContextManager>.Instance.Pop();
        }

        #endregion

        #region Private class define

        /// <summary>
        /// Per-player record built in InitOnce, holding the character, its attack set and its
        /// manual-skill slot and cooldowns. Update reads only the character field, to sum hit
        /// points.
        /// </summary>
        private class FightCharacter
        {
            public Character character;
            public BasicAttacks basicAttacks;
            public bool isDead;
            public bool hasManualSkill;
            public int oppositeSkillPosition;
            public float cooldownTimeRemain;
            public float cooldownTimeMax;

            public FightCharacter(Character character,
                                  BasicAttacks basicAttacks,
                                  bool isDead,
                                  bool hasManualSkill,
                                  int oppositeSkillPosition,
                                  float cooldownTimeRemain,
                                  float cooldownTimeMax)
            {
                this.basicAttacks = basicAttacks;
                this.character = character;
                this.isDead = isDead;
                this.hasManualSkill = hasManualSkill;
                this.oppositeSkillPosition = oppositeSkillPosition;
                this.cooldownTimeRemain = cooldownTimeRemain;
                this.cooldownTimeMax = cooldownTimeMax;
            }
        }

        #endregion
    }
}
