/*
 * Drives the recruiting screen: it lists hero slots in a looping horizontal scroll, shows how many
 * employed heroes fill the owned capacity, runs a once-a-second countdown to the free candidate
 * refresh, and sets the flag for the recruit level. OnEnter and OnResume share one rebuild path:
 * gather employed heroes, size the list, start the refresh timer, redraw the flag and cells, then
 * route taps on the scene's candidate characters to OnClickCharacter. A tapped candidate is kept
 * in the character field while its info context is on top. On resume, that candidate is handed to
 * the scene for hiring if its data now says employed. Register wires the button listeners once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using ZendaRa;

public class RecruitingManagerView : BaseView
{
    /// <summary>
    /// Set whenever the view becomes enabled and cleared only on destroy, so after OnExit
    /// deactivates the object it still refers to this inactive view.
    /// </summary>
    public static RecruitingManagerView Instance;

    private Button returnButton;
    private Button helpButton;
    private Button flagButton;
    private Button refreshButton;
    private Button shopGoldButton;

    private LoopHorizontalScrollRect loopHorizontalScrollRect;

    private int heroCount;
    private int bagPackCount;
    private int RefreshTimeLeft;

    private Text countText;
    private Text RefreshTimeText;
    private GameObject freeObj;
    private Recruit recruit;

    private Transform flagTransform;

    /// <summary>
    /// Characters whose Employ flag is set, rebuilt on every OnEnter and OnResume. It is null until
    /// the first OnEnter, so DisplayNumber depends on that call having run.
    /// </summary>
    [HideInInspector]
    public List<CharacterData> employedHeroList;
    /// <summary>
    /// True while paused, false after OnEnter or OnResume; nothing in this class reads it.
    /// </summary>
    public bool isCloseRayCast = false;
    /// <summary>
    /// Last candidate tapped; kept until a resume finds it employed.
    /// </summary>
    private Character character;
    private bool isInit;

    [HideInInspector]
    public bool timeOutRefresh = false;

    public Character mCharacter
    {
        get { return character; }
    }

    private void OnEnable()
    {
        // register instance
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
    }

    private void Register()
    {
        // Register runs on every OnEnter and OnResume; without this guard each call would add
        // another copy of every click listener.
        if (isInit)
        {
            return;
        }

        returnButton = transform.Find("return").GetComponent<Button>();
        helpButton = transform.Find("help").GetComponent<Button>();
        flagButton = transform.Find("flag").GetComponent<Button>();
        refreshButton = transform.Find("reflash/reflash").GetComponent<Button>();
        shopGoldButton = transform.Find("Image_gold/Button").GetComponent<Button>();

        countText = transform.Find("recruiting/Text").GetComponent<Text>();
        RefreshTimeText = transform.Find("reflash/bg/time").GetComponent<Text>();
        freeObj = transform.Find("reflash/bg/free").gameObject;

        flagTransform = transform.Find("flag/Text").transform;
        returnButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                HomeSceneManager.Instance.BuildTilesTransition();
                HomeSceneManager.Instance.EnterHomeView();
                Singleton<ContextManager>.Instance.Pop();
            });

        helpButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new HelpPopupContext());
            }
        );

        flagButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new RecruitingLevelContext());
            }
        );

        shopGoldButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new ShopContext(1));
            });

        isInit = true;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        Register();

        gameObject.SetActive(true);
        isCloseRayCast = false;
        // Stops any countdown chain left from an earlier visit. Refresh below may start a new one,
        // and two chains would each decrement RefreshTimeLeft, halving the displayed wait.
        CancelInvoke("TimerTick");

        loopHorizontalScrollRect = transform.Find("recruiting/scrollrect").GetComponent<LoopHorizontalScrollRect>();

        // A fresh list on each entry; OnResume instead clears this one in place.
        employedHeroList = new List<CharacterData>();

        CharacterData[] characterDataArray = StrategyGameData.Instance.characterDataArray;
        for(int i = 0; i < characterDataArray.Length; ++i)
        {
            if(characterDataArray[i].Employ)
            {
                employedHeroList.Add(characterDataArray[i]);
            }
        }

        // Refalsh bag pack
        DisplayNumber();
        Refresh();
        FlagRefresh();

        // Redraws the cells after DisplayNumber has set totalCount, so the list shows the new slot
        // count; DisplayNumber in turn needs employedHeroList filled first.
        loopHorizontalScrollRect.RefreshCells();

        // Jail View Data Initialization
        List<Character> hotspotList = HomeSceneManager.Instance.JailViewCharacterList;
        for(int i = 0; i < hotspotList.Count; ++i)
        {
            // Candidate taps go to OnClickCharacter. The same rebinding is repeated after every
            // candidate refresh, so whatever characters the list holds at that moment are wired.
            hotspotList[i].MouseDownEvent = OnClickCharacter;
        }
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
        isCloseRayCast = true;
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);

        Register();

        isCloseRayCast = false;
        gameObject.SetActive(true);

        // Clears in place, so OnEnter must have run before the first resume.
        employedHeroList.Clear();
        CharacterData[] characterDataArray = StrategyGameData.Instance.characterDataArray;
        for(int i = 0; i < characterDataArray.Length; ++i)
        {
            if(characterDataArray[i].Employ)
            {
                employedHeroList.Add(characterDataArray[i]);
            }
        }

        CancelInvoke("TimerTick");

        // Refalsh bag pack
        DisplayNumber();
        Refresh();
        FlagRefresh();

        loopHorizontalScrollRect.RefreshCells();

        // Jail View Data Initialization
        List<Character> hotspotList = HomeSceneManager.Instance.JailViewCharacterList;
        for(int i = 0; i < hotspotList.Count; ++i)
        {
            hotspotList[i].MouseDownEvent = OnClickCharacter;
        }

        // If the candidate tapped before the pause was hired on the detail screen, the scene now
        // applies that hire once.
        if(character != null && character.CharacterData.Employ)
        {
            HomeSceneManager.Instance.Employ(character);
            // Clearing here keeps the hire to one call; a candidate still unemployed stays stored
            // and is rechecked on later resumes.
            character = null;
        }
    }

    /// <summary>
    /// Sizes the scroll list as the owned slots plus up to five slots still to unlock, and writes
    /// employed over owned. Example: 8 unlock entries and HeroCount 5 give slotsToUnlock 3 and
    /// totalCount 8; 12 entries and HeroCount 4 give 8, which falls to default and yields 9.
    /// </summary>
    public void DisplayNumber()
    {
        bagPackCount = StrategyGameData.Instance.profile.HeroCount;

        HeroSlotUnlockObject[] heroSlotUnlockObjectArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;
        int slotsToUnlock = heroSlotUnlockObjectArray.Length - bagPackCount;

        switch(slotsToUnlock)
        {
            case 0:
                loopHorizontalScrollRect.totalCount = bagPackCount;
                break;

            case 1:
                loopHorizontalScrollRect.totalCount = bagPackCount + slotsToUnlock;
                break;

            case 2:
                loopHorizontalScrollRect.totalCount = bagPackCount + slotsToUnlock;
                break;

            case 3:
                loopHorizontalScrollRect.totalCount = bagPackCount + slotsToUnlock;
                break;

            case 4:
                loopHorizontalScrollRect.totalCount = bagPackCount + slotsToUnlock;
                break;

            // Covers five or more slots to unlock and also a negative difference, when HeroCount
            // exceeds the number of unlock entries; both add five.
            default:
                loopHorizontalScrollRect.totalCount = bagPackCount + 5;
                break;
        }

        // For example 3 employed of 5 owned shows "3/5".
        countText.text = employedHeroList.Count + "/" + bagPackCount;
    }

    /// <summary>
    /// Decrements RefreshTimeLeft and uses the new value, so a start of 3 shows 2, then 1, and on
    /// the third tick switches to the free state. While counting, the refresh button opens the paid
    /// refresh and the method reschedules itself one second later. At zero it stops rescheduling,
    /// and the button triggers the free RecruitingRefresh.
    /// </summary>
    private void TimerTick()
    {
        int timeLeft = RefreshTimeLeft -= 1;

        if(timeLeft <= 0)
        {
            freeObj.SetActive(true);
            RefreshTimeText.gameObject.SetActive(false);
            RefreshTimeText.text = Utility.GetFormatTime(0);
            // Listeners are cleared before adding, so the button never holds both the paid and the
            // free handler.
            refreshButton.onClick.RemoveAllListeners();
            refreshButton.onClick.AddListener(RecruitingRefresh);
        }
        else
        {
            freeObj.SetActive(false);
            RefreshTimeText.gameObject.SetActive(true);
            RefreshTimeText.text = Utility.GetFormatTime(timeLeft);
            refreshButton.onClick.RemoveAllListeners();
            refreshButton.onClick.AddListener(OnRecruitingRefreshButtonClick);
            // 继续倒计时
            Invoke("TimerTick", 1.0f);
        }
    }

    /// <summary>
    /// Reads the refresh claim timer. If ready, the button refreshes for free at once; otherwise
    /// the method stores the seconds to wait and starts TimerTick with zero delay. The first tick
    /// already subtracts one, so a wait of 60 first displays 59.
    /// </summary>
    private void Refresh()
    {
        ClaimTimerObject claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.RecruitingRefresh);
        claimTimer.Refresh();
        if(claimTimer.IsReady)
        {
            freeObj.SetActive(true);
            RefreshTimeText.gameObject.SetActive(false);
            refreshButton.onClick.RemoveAllListeners();
            refreshButton.onClick.AddListener(RecruitingRefresh);
        }
        else
        {
            RefreshTimeLeft = claimTimer.GetTimeToClaim();
            // Between here and the first tick the button has no listener; TimerTick adds the paid
            // handler.
            refreshButton.onClick.RemoveAllListeners();
            Invoke("TimerTick", 0);
        }
    }

    /// <summary>
    /// Opens a gold purchase of the refresh product, with a ShopContext(1) also passed to the
    /// confirm context. The countdown is cancelled here; OnResume calls Refresh, which restarts it
    /// from the claim timer.
    /// </summary>
    private void OnRecruitingRefreshButtonClick()
    {
        Singleton<ContextManager>.Instance.Push(new BuyPropConfirmContext(StrategyGameData.Instance.recruitConfig.recruitFreshProduct, GameCashType.GOLD, new ShopContext(1), () =>
            {
                // On success the confirm context is popped, candidates are rebuilt, taps are
                // rebound to the characters now in the list, and the achievement count grows by
                // one.
                Singleton<ContextManager>.Instance.Pop();
                HomeSceneManager.Instance.RefreshRecruitCandidates();

                // Jail View Data Initialization
                List<Character> hotspotList = HomeSceneManager.Instance.JailViewCharacterList;
                for(int i = 0; i < hotspotList.Count; ++i)
                {
                    hotspotList[i].MouseDownEvent = OnClickCharacter;
                }

                StrategyGameData.Instance.achievementConfig.AddAchievement(AchievementType.FacesPass, 1);
            }));

        CancelInvoke("TimerTick");
    }

    /// <summary>
    /// Free refresh path, bound only when the claim timer is ready or the countdown reaches zero.
    /// It rebuilds candidates, rebinds their taps and claims the timer. Refresh then re-reads the
    /// timer to choose between the free state and a new countdown.
    /// </summary>
    public void RecruitingRefresh()
    {
        HomeSceneManager.Instance.RefreshRecruitCandidates();

        // Jail View Data Initialization
        List<Character> hotspotList = HomeSceneManager.Instance.JailViewCharacterList;
        for(int i = 0; i < hotspotList.Count; ++i)
        {
            hotspotList[i].MouseDownEvent = OnClickCharacter;
        }

        ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.RecruitingRefresh).Claim();
        Refresh();
    }

    /// <summary>
    /// Levels 7 to 9 move the flag label to y -10 and level 10 to y -20; other levels leave its
    /// position as it was. The button sprite is flagSprites[level], so the array needs an entry for
    /// every reachable level.
    /// </summary>
    private void FlagRefresh()
    {
        int level = StrategyGameData.Instance.profile.RecruitLevel;
        switch (level)
        {
            case 7:
            case 8:
            case 9:
                flagTransform.localPosition = new Vector3(flagTransform.localPosition.x, -10, flagTransform.localPosition.z);
                break;
            case 10:
                flagTransform.localPosition = new Vector3(flagTransform.localPosition.x, -20, flagTransform.localPosition.z);
                break;
        }
        Sprite[] flagSprites = ZendaRaData.Instance.UISpriteArray.flagSpriteArray;
        flagButton.image.sprite = flagSprites[level];
        flagButton.image.SetNativeSize();
    }

    /// <summary>
    /// Remembers the tapped candidate so OnResume can hire it, then opens a CharacterInfoContext
    /// for its data.
    /// </summary>
    private void OnClickCharacter(Character character)
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        this.character = character;
        Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(character.CharacterData));
    }
}
