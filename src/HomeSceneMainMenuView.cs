/*
 * Runs the home-scene main menu. On entry it may push a one-time start animation, reopen a
 * sub-view chosen before a fight, and then refresh the menu. The refresh binds the UI children
 * once, then updates the localized labels, the survival-day counter, the special-reward countdown
 * and the message button. Each button plays a click tone and pushes a new context onto
 * ContextManager. State is split between instance fields, the static Instance and isBuyOrTimeOut,
 * and PlayerPrefs keys that persist between sessions. Register must run before anything touches
 * the cached references, and Init calls it first on both enter and resume.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class HomeSceneMainMenuView : BaseView
{
    /// <summary>
    /// Set in OnEnable and cleared only in OnDestroy, so while OnPause keeps the object inactive it
    /// still points at this view.
    /// </summary>
    public static HomeSceneMainMenuView Instance;
    //UI关联
    Text surviveDayText;
    Button setUpButton;
    Button buyGoldButton;
    Button shopButton;
    Button signinButton;
    Button achievementButton;
    Button specialRewardButton;
    Text specialRewardTimeText;
    Button teamButton;
    Button recruitButton;
    Button skillButton;
    Button missionButton;
    Button startArenaButton;
    Button messageButton;
    GameObject newsRecruitObj;
    GameObject newsTeamObj;
    Text shopText;
    Image shopImage;
    Text signinText;
    Image signinImage;
    Text achievementText;
    Image achievementImage;
    Text arenaText;
    Image arenaImage;
    Text specialrewardText;
    Image specialrewardImage;
    GameObject silverDisplay;
    GameObject goldDisplay;
    GameObject messageParticleObj;

    /// <summary>
    /// Static, so it outlives this instance; DisplaySpecialReward reads it after its timer logic
    /// and, when true, hides the reward button and stores TwoHourTimeOut = 1.
    /// </summary>
    public static bool isBuyOrTimeOut;
    ClaimTimerObject rewardTimer;
    /// <summary>
    /// Seconds left on the special-reward countdown; filled from the reward timer and lowered by
    /// one on each TimerTick.
    /// </summary>
    int timeLeft;
    int missionDay;
    /// <summary>
    /// Position in missionNoticeArray picked by DisplayMessage and handed to MessageMailContext; it
    /// starts at 0 and keeps its last value when no notice matches.
    /// </summary>
    int index;
    /// <summary>
    /// Lets Register run its lookups and add button listeners only once, even though Init runs
    /// again on every resume.
    /// </summary>
    private bool isInit = false;

    private string path;

    /// <summary>
    /// When true, the next Init turns on the "new" badges on the recruit and team buttons; OnPause
    /// sets it back to false.
    /// </summary>
    private bool isEmploy = false;
    public bool isEmployed
    {
        get
        {
            return isEmploy;
        }
        set
        {
            isEmploy = value;
        }
    }

    /////////////////////////////////////////////////
    // 生命周期
    /////////////////////////////////////////////////
    void OnEnable()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Order matters: the start animation is pushed first, then any view restored after a fight,
    /// then the menu is refreshed, and the rate popup is pushed last.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        PlayAnimation();

        // Only a return from the fight scene reopens a sub-view, chosen by the viewType stored in
        // HomeSceneMainMenuContext; HomeSceneView adds nothing.
        if (SMSceneManager.Instance.LastScene == SceneType.FIGHTSCENE)
        {
            switch (HomeSceneMainMenuContext.Instance.viewType)
            {
                case PushViewType.HomeSceneView:
                    break;
                case PushViewType.CombatView:
                    ContextManager.Instance.Push(new CombatManagerViewContext());
                    break;
                case PushViewType.SkillReplace:
                    ContextManager.Instance.Push(new SkillReplaceContext(null));
                    break;
                case PushViewType.RecruitView:
                    // Moves the scene to the jail view before the recruiting panel opens, like the
                    // recruit button but without BuildTilesTransition.
                    HomeSceneManager.Instance.EnterJailView();
                    ContextManager.Instance.Push(new RecruitingManagerViewContext());
                    break;
            }
        }
        Init();

        if (ZendaRaFramework.Instance.AllowRateusPopup)
        {        
            ContextManager.Instance.Push(new RatePopupContext());
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Hiding the whole menu also stops Update, so Escape does nothing while another view is on
        // top.
        gameObject.SetActive(false);

        isEmploy = false;
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        gameObject.SetActive(true);

        // TimerTick reschedules itself every second and Init may start a new chain, so a pending
        // call is cancelled first; otherwise two chains could each lower timeLeft.
        CancelInvoke("TimerTick");
        Init();
    }

    /////////////////////////////////////////////////
    // 注册
    /////////////////////////////////////////////////
    void Register()
    {
        if (isInit)
        {
            return;
        }

        // Each path must match the prefab hierarchy: Find returns null for a missing child, and
        // calling GetComponent on it throws a NullReferenceException.
        signinButton = transform.Find("signin").GetComponent<Button>();
        setUpButton = transform.Find("setup").GetComponent<Button>();
        buyGoldButton = transform.Find("Image_gold/Button").GetComponent<Button>();
        shopButton = transform.Find("shop").GetComponent<Button>();
        achievementButton = transform.Find("achievement").GetComponent<Button>();
        specialRewardButton = transform.Find("specialreward").GetComponent<Button>();
        teamButton = transform.Find("team").GetComponent<Button>();
        recruitButton = transform.Find("recruit").GetComponent<Button>();
        skillButton = transform.Find("skill").GetComponent<Button>();
        missionButton = transform.Find("mission").GetComponent<Button>();
        startArenaButton = transform.Find("arena").GetComponent<Button>();
        messageButton = transform.Find("message").GetComponent<Button>();
        surviveDayText = transform.Find("Image_survive/text").GetComponent<Text>();
        // Same child as specialrewardText below, so activating that label in the default-language
        // branch also shows this countdown text.
        specialRewardTimeText = transform.Find("specialreward/Text").GetComponent<Text>();
        
        silverDisplay = transform.Find("Image_silver").gameObject;
        goldDisplay = transform.Find("Image_gold").gameObject;

        newsRecruitObj = transform.Find("recruit/new").gameObject;
        newsTeamObj = transform.Find("team/new").gameObject;

        shopText = transform.Find("shop/Text").GetComponent<Text>();
        shopImage = transform.Find("shop/Image").GetComponent<Image>();
        signinText = transform.Find("signin/Text").GetComponent<Text>();
        signinImage = transform.Find("signin/Image").GetComponent<Image>();
        achievementText = transform.Find("achievement/Text").GetComponent<Text>();
        achievementImage = transform.Find("achievement/Image").GetComponent<Image>();
        specialrewardText = transform.Find("specialreward/Text").GetComponent<Text>();
        specialrewardImage = transform.Find("specialreward/Image").GetComponent<Image>();
        arenaText = transform.Find("arena/Text").GetComponent<Text>();
        arenaImage = transform.Find("arena/Image").GetComponent<Image>();

        messageParticleObj = transform.Find("message/UI_Scene_Huadong1").gameObject;


        // Listeners are added here, behind the isInit guard, so each button gets exactly one
        // handler.
        OnButtonClick();

        isInit = true;
    }

    /////////////////////////////////////////////////
    // UI相关
    /////////////////////////////////////////////////
    void Init()
    {
        // 注册所有控件
        Register();

        // EN and CN activate five image labels and load sprites from the language folder; any
        // other language activates the Text labels instead. No branch deactivates the opposite
        // set.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.EN:
                shopImage.gameObject.SetActive(true);
                signinImage.gameObject.SetActive(true);
                achievementImage.gameObject.SetActive(true);
                specialrewardImage.gameObject.SetActive(true);
                arenaImage.gameObject.SetActive(true);

                // path is a shared scratch field, overwritten before every Resources.Load here and
                // in DisplayMessage.
                path = "Texture/LanguageProfile/en/shop";
                shopImage.sprite = Resources.Load<Sprite>(path);
                // SetNativeSize resizes each image to its loaded sprite, so label sprites of
                // different sizes keep their proportions.
                shopImage.SetNativeSize();

                path = "Texture/LanguageProfile/en/signin";
                signinImage.sprite = Resources.Load<Sprite>(path);
                signinImage.SetNativeSize();

                path = "Texture/LanguageProfile/en/achievement";
                achievementImage.sprite = Resources.Load<Sprite>(path);
                achievementImage.SetNativeSize();

                path = "Texture/LanguageProfile/en/activity";
                specialrewardImage.sprite = Resources.Load<Sprite>(path);
                specialrewardImage.SetNativeSize();

                path = "Texture/LanguageProfile/en/into";
                arenaImage.sprite = Resources.Load<Sprite>(path);
                arenaImage.SetNativeSize();
                break;
            case LanguageType.CN:
                shopImage.gameObject.SetActive(true);
                signinImage.gameObject.SetActive(true);
                achievementImage.gameObject.SetActive(true);
                specialrewardImage.gameObject.SetActive(true);
                arenaImage.gameObject.SetActive(true);

                path = "Texture/LanguageProfile/cn/shop";
                shopImage.sprite = Resources.Load<Sprite>(path);
                shopImage.SetNativeSize();

                path = "Texture/LanguageProfile/cn/signin";
                signinImage.sprite = Resources.Load<Sprite>(path);
                signinImage.SetNativeSize();

                path = "Texture/LanguageProfile/cn/achievement";
                achievementImage.sprite = Resources.Load<Sprite>(path);
                achievementImage.SetNativeSize();

                path = "Texture/LanguageProfile/cn/activity";
                specialrewardImage.sprite = Resources.Load<Sprite>(path);
                specialrewardImage.SetNativeSize();

                path = "Texture/LanguageProfile/cn/into";
                arenaImage.sprite = Resources.Load<Sprite>(path);
                arenaImage.SetNativeSize();
                break;
            default:
                shopText.gameObject.SetActive(true);
                signinText.gameObject.SetActive(true);
                achievementText.gameObject.SetActive(true);
                specialrewardText.gameObject.SetActive(true);
                arenaText.gameObject.SetActive(true);
                break;
        }

        // missionDay must be cached before DisplayMessage runs, because that method compares
        // notices against the field and not the profile.
        missionDay =StrategyGameData.Instance.profile.MissionDay;
        surviveDayText.text = (missionDay) + string.Empty;
        DisplaySpecialReward();
        DisplayMessage();

        // Badges are only switched on here; the team and recruit click handlers switch them off.
        if (isEmploy)
        {
            newsRecruitObj.SetActive(true);
            newsTeamObj.SetActive(true);
        }
    }

    void Update()
    {
        // Each Escape press pushes another QuitGameContext; Update runs only while the menu is
        // active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ContextManager.Instance.Push(new QuitGameContext());
        }
    }

    void OnButtonClick()
    {
        setUpButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new SettingContext());
        });

        buyGoldButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // The gold button and the shop button open the same ShopContext, with arguments 1 and
            // 0 respectively.
            ContextManager.Instance.Push(new ShopContext(1));
        });

        shopButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new ShopContext(0));
        });

        signinButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new SignInPopupContext());
        });

        achievementButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new AchievementContext());
        });

        specialRewardButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new SpecialRewardContext());
        });

        teamButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            newsTeamObj.SetActive(false);
            ContextManager.Instance.Push(new TeamManagerViewContext());
        });

        recruitButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            newsRecruitObj.SetActive(false);
            // The scene transition and jail view are started before the recruiting panel is
            // pushed, and the badge is cleared first.
            HomeSceneManager.Instance.BuildTilesTransition();
            HomeSceneManager.Instance.EnterJailView();
            ContextManager.Instance.Push(new RecruitingManagerViewContext());
        });

        skillButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new SkillReplaceContext(null));
        });

        missionButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            ContextManager.Instance.Push(new MissionContext());
        });

        startArenaButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // The game mode is set to MAIN_MISSION before the combat manager opens, so the arena
            // always starts in that mode.
            StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.MAIN_MISSION;
            ContextManager.Instance.Push(new CombatManagerViewContext());
        });

        messageButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // Marks the mail as read; the next DisplayMessage then shows the email_over sprite and
            // hides the particle effect.
            PlayerPrefs.SetInt("MessageMail", 1);
            ContextManager.Instance.Push(new MessageMailContext(index));
        });
    }

    void DisplaySpecialReward()
    {
        // Time.time counts seconds since the app started, so the flag is set once the profile
        // reaches day 20 and 300 seconds have passed this session. Once set, UserState stays 1 in
        // later sessions; no code here clears it.
        if (StrategyGameData.Instance.profile.MissionDay >= 20 && Time.time >= 300)
        {
            PlayerPrefs.SetInt("UserState", 1);
        }

        int userState = PlayerPrefs.GetInt("UserState");
        if (userState == 1)
        {
            // This local hides the field of the same name; only timeLeft carries its result out of
            // the method.
            ClaimTimerObject rewardPeriodTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.SpecialRewardPeriod);
            ClaimTimerObject rewardTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.SpecialReward);
            // The period timer is refreshed before IsReady is read so that readiness reflects the
            // current time.
            rewardPeriodTimer.Refresh();
            // When a new period is due, the button is shown, the timeout flag is cleared, and both
            // timers are claimed to restart them, with timeLeft taken from the restarted reward
            // timer.
            if (rewardPeriodTimer.IsReady)
            {
                specialRewardButton.gameObject.SetActive(true);
                PlayerPrefs.SetInt("TwoHourTimeOut", 0);
                rewardPeriodTimer.Claim();
                rewardPeriodTimer.GetTimeToClaim();
                rewardTimer.Claim();
                timeLeft = rewardTimer.GetTimeToClaim();
            }
            else
            {
                timeLeft = rewardTimer.GetTimeToClaim();
                int timeout = PlayerPrefs.GetInt("TwoHourTimeOut");
                // Outside a new period, the button is shown only while the countdown still runs
                // and no timeout or purchase has been recorded.
                if (timeLeft > 0 && timeout == 0)
                {
                    specialRewardButton.gameObject.SetActive(true);
                }
            }

            // An expired countdown is restarted by claiming again, but no tick is scheduled. A
            // running one starts TimerTick at once, with delay 0.
            if (timeLeft <= 0)
            {
                rewardTimer.Claim();
                timeLeft = rewardTimer.GetTimeToClaim();
            }
            else
            {
                Invoke("TimerTick", 0);
            }
        }

        // Runs after the timer logic, so a purchase or timeout overrides any SetActive(true)
        // above.
        if (isBuyOrTimeOut)
        {
            PlayerPrefs.SetInt("TwoHourTimeOut", 1);
            specialRewardButton.gameObject.SetActive(false);
        }
    }

    void TimerTick()
    {
        // Decrements before testing: with timeLeft 3, the ticks display 2, then 1, and then 0
        // hides the button and stores TwoHourTimeOut = 1.
        int time = --timeLeft; //计时器，单位：秒
        if (time <= 0)
        {
            specialRewardTimeText.text = Utility.GetFormatTime(time);
            specialRewardButton.gameObject.SetActive(false);
            PlayerPrefs.SetInt("TwoHourTimeOut", 1);
        }
        else
        {
            // Each tick above zero schedules the next one a second later, and this chain is what
            // CancelInvoke in OnResume stops.
            Invoke("TimerTick", 1);
            specialRewardTimeText.text = Utility.GetFormatTime(time);
        }
    }

    void DisplayMessage()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install shows the email_click
        // sprite with the particle effect on.
        int messageMail = PlayerPrefs.GetInt("MessageMail");

        if (messageMail == 1)
        {
            path = "Texture/MessageProflie/email_over";
            messageButton.image.sprite = Resources.Load<Sprite>(path);
            messageParticleObj.SetActive(false);
        }
        else
        {
            path = "Texture/MessageProflie/email_click";
            messageButton.image.sprite = Resources.Load<Sprite>(path);
            messageParticleObj.SetActive(true);
        }

        MissionNotice[] notices = StrategyGameData.Instance.missionNoticeConfig.missionNoticeArray;
        // The first notice whose inclusive startDay..endDay range contains missionDay wins. For
        // example, with ranges 1–5 and 6–10, day 7 gives index 1 and shows the button.
        for (int i = 0; i < notices.Length; i++)
        {
            if (missionDay >= notices[i].startDay && missionDay <= notices[i].endDay)
            {
                messageButton.gameObject.SetActive(true);
                index = i;
                break;
            }
        }
        // On the day right after the selected notice ends, the read flag is reset and the button
        // hidden. For example, at day 11 with index still 1 from an earlier refresh, 11 == 10 + 1.
        if (missionDay == notices[index].endDay + 1)
        {
            PlayerPrefs.SetInt("MessageMail", 0);
            messageButton.gameObject.SetActive(false);
        }
    }

    private void PlayAnimation()
    {
        // The key is written only after the animation context is pushed, so the animation plays
        // once per install unless PlayerPrefs are cleared.
        string KEY = "GAME_START_ANIMATION";
        if (PlayerPrefs.HasKey(KEY) && PlayerPrefs.GetInt(KEY) == 1)
        {
            return;
        }
        ContextManager.Instance.Push(new UIAnimationViewContext());
        PlayerPrefs.SetInt(KEY, 1);
    }
}
