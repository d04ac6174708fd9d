/*
 * Runs one battle. Init picks the music, background and opponent wave table from the game mode,
 * spawns the player team, then starts camera following, the first wave and the countdown.
 * Character deaths arrive through the event manager, and OnCharacterDead either moves to the next
 * wave or ends the fight. When the fight ends, per-character statistics are copied into shared
 * game data and the result event is posted after a one-second delay. In endless mode a cleared day
 * posts a pause event and waits for FIGHT_RESULT_NEVER_END, whose handler moves to the next day
 * while the clock keeps running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZendaRa;

public class FightSceneManager : MonoBehaviour
{
	/// <summary>
	/// Seconds before each spawned player starts attacking.
	/// </summary>
	private const float START_DELAY_TIME = 4f;
	/// <summary>
	/// Used in three places: the wave display time, the delay before a wave spawns, and the delay
	/// before that wave's opponents attack.
	/// </summary>
	private const float NEXT_WAVE_WAIT_TIME = 5f;
	/// <summary>
	/// Countdown length in seconds for main mission and bounty modes; endless mode uses
	/// int.MaxValue instead.
	/// </summary>
	private const int GAME_TIME = 180;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null outside this scene's lifetime.
	/// </summary>
	public static FightSceneManager Instance;
	
	/// <summary>
	/// Handle to the countdown, kept so DelayShowEndUI can stop it.
	/// </summary>
	private Coroutine timeLoopCoroutine;
	
	/// <summary>
	/// Index into allBatchTeam of the wave being fought or prepared.
	/// </summary>
	private int currentBatchIndex;
	private OpponentTeam[] allBatchTeam;
	/// <summary>
	/// Seconds counted by TimeLoop; this is the value stored as a character's survival time.
	/// </summary>
	private int elapsedTime;
    private int timeLeft;

    //统计对象
    List<StatisData> mStatisDataLis = new List<StatisData>();

    #region Unity回调	

    void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		Init();
	}
	
	private void OnDestroy()
	{
		// The string form matches because every DelayShowEndUI is started by name.
		StopCoroutine("DelayShowEndUI");
		
		XJEventManager.Instance.RemoveListener( XJEventType.CHARACTER_DEAD, OnCharacterDead );
		XJEventManager.Instance.RemoveListener( XJEventType.CHARACTER_START_ATTACK, OnCharacterStartAttack );
		// Removed here as well, because the endless handler may still be registered when the scene
		// ends.
		XJEventManager.Instance.RemoveListener( XJEventType.FIGHT_RESULT_NEVER_END, NEVER_ENDCallBack );

		// 销毁实例
		Instance	= null;
		
		AudioManager.Instance.StopMusic ();
	}
	
	void Update () 
	{
		// GetKey is true on every frame the key is held, so these keys keep acting for as long as
		// they are down.
		if (Input.GetKey (KeyCode.G))
		{
			var players = CharacterLoader.Instance.PlayerTeamList;
			for (int i = 0; i < players.Count; i++) 
			{
				var hero = players[i];
				if (hero.Blood < hero.MaxBlood)
				{
					hero.Blood = hero.MaxBlood;
				}
			}
		}
		
		if (Input.GetKey (KeyCode.K))
		{
			var players = CharacterLoader.Instance.PlayerTeamList;
			for (int i = 0; i < players.Count; i++) 
			{
				var hero = players[i];
				// Only heroes with 10 or more blood drop to 1, so holding K leaves anyone already
				// below 10 untouched.
				if (hero.Blood >= 10)
				{
					hero.Blood = 1;
				}
			}
		}
		
		if (Input.GetKey (KeyCode.Q))
		{
			// Keys Q through T set time scales 1 to 5.
			TimeManager.Instance.SetTimeScale (1f);
		}
		
		if (Input.GetKey (KeyCode.W))
		{
			TimeManager.Instance.SetTimeScale (2f);
		}
		
		if (Input.GetKey (KeyCode.E))
		{
			TimeManager.Instance.SetTimeScale (3f);
		}
		
		if (Input.GetKey (KeyCode.R))
		{
			TimeManager.Instance.SetTimeScale (4f);
		}
		
		if (Input.GetKey (KeyCode.T))
		{
			TimeManager.Instance.SetTimeScale (5f);
		}
	}
	
	#endregion
	
	
    #region 初始化
    private void Init()
	{
		// The loader is created here at runtime, before any of the code below uses
		// CharacterLoader.Instance.
		CharacterLoader playerLoader	= gameObject.AddComponent<CharacterLoader> ();
		playerLoader.Init ();
		
		GameObject	battlefield	= null;
		GameObject	newField	= null;
	    string bgPath = string.Empty;

		GameMode	mode	= StrategyGameData.Instance.missionConfig.currentGameMode;
		switch (mode)
		{
		case GameMode.MAIN_MISSION://主线模式
			AudioManager.Instance.PlayMusic (MusicType.BGMusic_FightScene);
			// Each mode logs one event carrying the version code, the mode name and the device
			// identifier.
			ZendaRa.PluginManager.Instance.LogEvent(Utility.VersionNameToVersionCode(Application.version).ToString(), GAMESTATISCSTYPE.YOUXI_ZHUXIAN.ToString(), SystemInfo.deviceUniqueIdentifier, 1);
			// The weather chosen on the home screen picks the matching battlefield; any value
			// outside these three leaves bgPath empty.
			switch (StrategyGameData.Instance.currentWeather)
			{
			case WeatherType.DAY:
				bgPath = "Prefab/bg/bg_main_day";
				break;
			case WeatherType.NIGHT:
				bgPath = "Prefab/bg/bg_main_night";
				break;
			case WeatherType.RAIN:
				bgPath = "Prefab/bg/bg_main_rain";
				break;
			}
		    // Main mission uses the wave table for the profile's current MissionDay.
		    allBatchTeam = StrategyGameData.Instance.stageConfig.opponentConfigArray [StrategyGameData.Instance.profile.MissionDay].teamArray;
		    break;
        case GameMode.FOR_GOLD://赏金模式
            AudioManager.Instance.PlayMusic(MusicType.BGMusic_EndlessScene);
            ZendaRa.PluginManager.Instance.LogEvent(Utility.VersionNameToVersionCode(Application.version).ToString(), GAMESTATISCSTYPE.YOUXI_SHANGJIN.ToString(), SystemInfo.deviceUniqueIdentifier, 1);
            bgPath = "Prefab/bg/bg_for_gold";
            var missionConfig = StrategyGameData.Instance.missionConfig;
            int missionDay = 0;
            // The bounty difficulty selects which stage entry serves as the mission day. An
            // unknown difficulty logs a warning and falls back to entry 0.
            switch (missionConfig.difficulty)
            {
                case BountyDifficulty.EASY:
                    missionDay = missionConfig.forGoldModeAsMissionDay_Easy;
                    break;
                case BountyDifficulty.NORMAL:
                    missionDay = missionConfig.forGoldModeAsMissionDay_Normal;
                    break;
                case BountyDifficulty.HARD:
                    missionDay = missionConfig.forGoldModeAsMissionDay_Hard;
                    break;
                default:
                    Debug.LogWarning("赏金模式-StrategyGameData.Instance.missionConfig-错误");
                    break;
            }
            allBatchTeam = StrategyGameData.Instance.stageConfig.opponentConfigArray[missionDay].teamArray;
            break;
		case GameMode.NEVER_END://无尽模式
			AudioManager.Instance.PlayMusic (MusicType.BGMusic_EndlessScene);
		    ZendaRa.PluginManager.Instance.ShowBanner();	
            ZendaRa.PluginManager.Instance.LogEvent(Utility.VersionNameToVersionCode(Application.version).ToString(), GAMESTATISCSTYPE.YOUXI_WUJIN.ToString(), SystemInfo.deviceUniqueIdentifier, 1);
            bgPath = "Prefab/bg/bg_endless";
		    var neverModeType = StrategyGameData.Instance.missionConfig.curNeverModeType;
		    int day;
            // TOP starts from the reward day and writes it back to EndlessModeDay, so
            // NEVER_ENDCallBack counts on from there. Any other type resumes the saved day.
            if (neverModeType == NEVERMODETYPE.TOP)
            {
                day = StrategyGameData.Instance.missionConfig.EndlessModeRewardToDay;
                StrategyGameData.Instance.missionConfig.EndlessModeDay = day;
            }
            else
		    {
		        day = StrategyGameData.Instance.missionConfig.EndlessModeDay;
            }
	        allBatchTeam = StrategyGameData.Instance.stageConfig.opponentConfigArray[day].teamArray;
            break;
		}

        battlefield =Resources.Load (bgPath) as GameObject;
		newField	= Instantiate (battlefield);
		newField.transform.position		= Vector3.zero;
		// The battlefield sits at the world origin, scaled down to one hundredth of its size.
		newField.transform.localScale	= Vector3.one * 0.01f;
		
		// 产生玩家角色集合
		CharacterLoader.Instance.GenerateOneTeam(StrategyGameData.Instance.profile.CurrentPlayerTeam,0f, CharacterType.Player,-1);

		// 为玩家角色设置开始攻击时间
		for (var i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++) 
		{
			var character = CharacterLoader.Instance.PlayerTeamList[i];
			character.PrepareAttack(START_DELAY_TIME);
		}

		StartCoroutine (CameraFollowRightPlayer ());

		// 初始化界面组件
		Singleton<UIManager>.Instance.Init ();

		// 初始化场景生命周期
		Singleton<ContextManager>.Instance.Init ();
		// FightContext is pushed only after UIManager and ContextManager have been initialized.
		Singleton<ContextManager>.Instance.Push (new FightContext());
		
		// 产生怪物集合
		currentBatchIndex	= 0;
		// The first wave always starts at index 0 and spawns after NEXT_WAVE_WAIT_TIME.
		StartCoroutine (PrepareNextWave  (allBatchTeam [currentBatchIndex]));
		
		XJEventManager.Instance.AddListener( XJEventType.CHARACTER_DEAD, OnCharacterDead );
		XJEventManager.Instance.AddListener( XJEventType.CHARACTER_START_ATTACK, OnCharacterStartAttack );
		
		//开启倒计时~
		switch (mode)
		{
		case GameMode.MAIN_MISSION://主线模式
			 timeLoopCoroutine =StartCoroutine (TimeLoop (GAME_TIME));
			break;
        case GameMode.FOR_GOLD:
            timeLoopCoroutine = StartCoroutine(TimeLoop(GAME_TIME));
            break;
        case GameMode.NEVER_END://无尽模式
			 // A countdown of int.MaxValue seconds means the endless timer in practice never
			 // reaches zero.
			 timeLoopCoroutine =StartCoroutine (TimeLoop (int.MaxValue));
			break;
		}
	    // Statistics are cleared at the end of Init, so each fight starts with an empty list.
	    InitStatisticsData();
    }

    //销毁任何一边 弹出失败或者胜利
    private void OnCharacterDead( object sender, System.EventArgs e )
    {
        var character = (Character)sender;

        CharacterLoader.Instance.OnCharacterDead (character);

	    if (character.CharacterType == CharacterType.Player)
	    {
	        // A dead player's survival time is the elapsed seconds at the moment of death; any
	        // later time call overwrites it rather than adding to it.
	        StatisticsData(character.CharacterId, elapsedTime, statisType.time);
	    }
	    if (character.CharacterType == CharacterType.Opponent)
	    {
            Debug.LogWarning(string.Format("敌人死亡！"));
	    }
		//我方全死-------------------------------------------------------------------------
		if (character.CharacterType == CharacterType.Player && CharacterLoader.Instance.ActivePlayer <= 0)
		{
			Debug.Log (string.Format("-------><color=#FFFF00>对象类型：{0},类型的剩余数量：{1}</color>",character.CharacterType,CharacterLoader.Instance.ActivePlayer));
			
			CharacterLoader.Instance.AnimationOpenAndStop(false);
			//统计同步数据到页面数据
            SynchronousData();
            //取消时间缩放
            TimeManager.Instance.UnPause(1);
            //显示结果页面
            StartCoroutine("DelayShowEndUI", XJEventType.GAME_END_FAIL);
            // In endless mode a loss also hides the banner and records the failed stage.
            var missionConfig = StrategyGameData.Instance.missionConfig;
             if (missionConfig.currentGameMode==GameMode.NEVER_END)
             {
                 ZendaRa.PluginManager.Instance.HideBanner();
                missionConfig.SetEndlessFailStage();
             }
           
          
            // Returning here keeps a loss from falling through to the wave logic.
            return;
		}
		//敌人全死（一波）-------------------------------------------------------------------------
		if (character.CharacterType == CharacterType.Opponent && CharacterLoader.Instance.ActiveOpponent <= 0)
		{
			Debug.Log (string.Format("-------><color=#FFFF00>对象类型：{0},类型的剩余数量：{1}</color>",character.CharacterType,CharacterLoader.Instance.ActiveOpponent));
			
			// 切换下一波（如果有）	
			if (currentBatchIndex < allBatchTeam.Length - 1)
			{
				currentBatchIndex ++;
				OpponentTeam opponentTeam	= allBatchTeam [currentBatchIndex];
				StartCoroutine (PrepareNextWave  (opponentTeam));
				
				for (var i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++) 
				{
					var hero = CharacterLoader.Instance.PlayerTeamList[i];
					if (hero.State != CharacterState.DEAD)
					{
						// Living heroes are set to walk right while the next wave is being
						// prepared.
						hero.specialMovementType	= SpecialMovementType.WALKRIGHT;
					}
				}
			}
			// 胜利结算（如果没有下一波怪）
            //敌人全死 胜利划界面，此处弹出游服(主线模式、赏金模式)
            else
			{
				for (var i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++) 
				{
					var hero = CharacterLoader.Instance.PlayerTeamList[i];
					if (hero.State != CharacterState.DEAD)
					{
                        // Survivors get the full elapsed time as their survival time.
                        StatisticsData(hero.CharacterId, elapsedTime, statisType.time);
					}
				}
				
				// The camera zooms on the last opponent killed and time slows to 0.4, so the
				// one-second result delay lasts 2.5 real seconds.
				CameraMove.Instance.SetCameraMode (CameraMode.Zoom,character.transform);  //镜头变焦
			    TimeManager.Instance.SetTimeScale(0.4f);				

				switch (StrategyGameData.Instance.missionConfig.currentGameMode)
				{
				case GameMode.MAIN_MISSION:
					// SaveData advances MissionDay before the statistics are copied for the result
					// screen.
					SaveData ();
					SynchronousData();

                    StartCoroutine("DelayShowEndUI", XJEventType.GAME_END_WIN);
                    break;
				case GameMode.NEVER_END:
				    // Registering this listener lets NEVER_ENDCallBack start the next day once
				    // FIGHT_RESULT_NEVER_END is posted.
				    XJEventManager.Instance.AddListener(XJEventType.FIGHT_RESULT_NEVER_END, NEVER_ENDCallBack);
                    StartCoroutine("DelayShowEndUI", XJEventType.GAME_PAUSE_ENDLESS);
				    var players = CharacterLoader.Instance.PlayerTeamList;
                    for (var i = 0; i < players.Count; i++)
                    {
                        // Survivors regain half their maximum blood, capped at the maximum. With
                        // MaxBlood 100, 30 becomes 80 and 60 becomes 100.
                        if (players[i].Blood >= players[i].MaxBlood/2)
                        {
                            players[i].Blood = players[i].MaxBlood;
                        }
                        else
                        {
                            players[i].Blood += players[i].MaxBlood/2;
                        }
                        players[i].Attacking = false;
                    }
                    ZendaRa.PluginManager.Instance.HideBanner();
                    break;
                case GameMode.FOR_GOLD:
                    // Bounty mode copies the statistics but skips SaveData, so MissionDay stays
                    // the same.
                    SynchronousData();
                    StartCoroutine("DelayShowEndUI", XJEventType.GAME_END_WIN);
                    break;
                default:
					break;
				}
				
				// Animations stop in every victory branch; only the endless handler switches them
				// back on.
				CharacterLoader.Instance.AnimationOpenAndStop(false);
              
            }
		}
	}
    #endregion

    #region 无尽模式
    private void NEVER_ENDCallBack(object sender, System.EventArgs e)
    {
        // The handler removes itself, so it runs once per cleared endless day.
        XJEventManager.Instance.RemoveListener(XJEventType.FIGHT_RESULT_NEVER_END, NEVER_ENDCallBack);
        CharacterLoader.Instance.AnimationOpenAndStop(true);
        currentBatchIndex = 0;
       // Both day and EndlessModeDay become the next index. Starting from 3, entry 4 is loaded and
       // 4 is stored.
       var day = StrategyGameData.Instance.missionConfig.EndlessModeDay + 1;
        StrategyGameData.Instance.missionConfig.EndlessModeDay++;
        allBatchTeam = StrategyGameData.Instance.stageConfig.opponentConfigArray[day].teamArray;
        // The wave index was reset above, so the new day starts from its first wave.
        StartCoroutine(PrepareNextWave(allBatchTeam[currentBatchIndex]));
    }
    #endregion
    IEnumerator DelayShowEndUI( XJEventType type )
    {
        // WaitForSeconds uses scaled time, so this delay stretches or shrinks with the time scale.
        yield return new WaitForSeconds( 1F );
	    // The clock keeps running through an endless round's congratulation into the next day.
	    if (timeLoopCoroutine!=null && type != XJEventType.GAME_PAUSE_ENDLESS)
	    {
	        StopCoroutine(timeLoopCoroutine);
	    }

	    // Outside endless mode, deaths stop being handled once the result is due. Endless mode
	    // keeps the death listener for the following day, even after a loss.
	    if (StrategyGameData.Instance.missionConfig.currentGameMode!=GameMode.NEVER_END)
	    {
	        XJEventManager.Instance.RemoveListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
	    }
	    
        // The result type is posted with a null sender.
        XJEventManager.Instance.PostNotification( type, null, System.EventArgs.Empty );
    }

    private void OnCharacterStartAttack(object sender, System.EventArgs e)
    {
		var character = (Character)sender;
		// Each character that begins attacking gets its blood bar from FightView.
		FightView.Instance.GiveCharacterBloodProgressBar (character);
    }

    #region 工具
    /// <summary>
    /// Once a second, points the camera at the living player with the largest x; if no player is
    /// alive, the camera is left as it is. FollowTarget is reapplied on every pass, so another
    /// camera mode set elsewhere lasts only until the next pass while any player lives.
    /// </summary>
    IEnumerator CameraFollowRightPlayer()
	{
		while (true) 
		{
			Transform rightPlayer	= null;
			var rightMax	= float.MinValue;
			
			var characterList	= CharacterLoader.Instance.PlayerTeamList;
			for (int i = 0; i < characterList.Count; i++) 
			{
				if (characterList[i].State == CharacterState.DEAD)
				{
					continue;
				}
				
				var x = characterList[i].transform.position.x;
				if (rightMax < x)
				{
					rightPlayer	= characterList[i].transform;
					rightMax	= x;
				}
			}
		
			// 镜头跟随
			if (rightPlayer != null)
			{
				CameraMove.Instance.SetCameraMode (CameraMode.FollowTarget, rightPlayer);
			}
			
			// 重复周期
			yield return new WaitForSeconds (1F);
		}
	}
	
	/// <summary>
	/// Shows the wave index and wait time in the view, then waits NEXT_WAVE_WAIT_TIME. It then
	/// spawns the team at the camera's current x with the team's boss id, and each opponent attacks
	/// after that same delay.
	/// </summary>
	IEnumerator PrepareNextWave(OpponentTeam team)
	{
		// 设置波次数
		FightView.Instance.SetCurrentWave (currentBatchIndex, NEXT_WAVE_WAIT_TIME);
		
		// 一波怪物后面的新角色
		yield return new WaitForSeconds(NEXT_WAVE_WAIT_TIME);
		
		// The previous wave's list is emptied before the new team is generated into it.
		CharacterLoader.Instance.OpponentTeamList.Clear ();
		CharacterLoader.Instance.GenerateOneTeam (team.oneBatchTeam, 
		                                          CameraMove.Instance.transform.position.x, 
		                                          CharacterType.Opponent,
		                                          team.boosId);

		// 敌人开始攻击
		for (var i = 0; i < CharacterLoader.Instance.OpponentTeamList.Count; i++) 
		{
			var character = CharacterLoader.Instance.OpponentTeamList[i];
			character.PrepareAttack (NEXT_WAVE_WAIT_TIME);
		}
	}
	
	/// <summary>
	/// 倒计时
	/// </summary>
	/// <param name="time">Time.</param>
	IEnumerator TimeLoop(int time)
	{
	    // timeLeft restarts on each call, but elapsedTime keeps counting up. With 180 the view shows
	    // 180 down to 1, then 0 after 180 s.
	    timeLeft=time;
        while (timeLeft > 0)
		{
            FightView.Instance.SetTimeRemain(timeLeft);
            timeLeft--;
            // Each pass adds one to elapsedTime, which OnCharacterDead stores as survival time. At
            // time scale 2, a pass happens every half real second.
            elapsedTime++;
			yield return new WaitForSeconds(1F);
		}
		
        FightView.Instance.SetTimeRemain(timeLeft);
    }
    #endregion
    #region 数据统计
    //1.数据保存 保存奖励
    /// <summary>
    /// 保存战斗结算数据
    /// </summary>
    private void SaveData()
    {
        //储存战斗关卡

        int day = StrategyGameData.Instance.profile.MissionDay;
        //叠加战斗奖励
        int goldReward = StrategyGameData.Instance.stageConfig.opponentConfigArray[day].goldReward;
        int silverReward = StrategyGameData.Instance.stageConfig.opponentConfigArray[day].SilverReward;
        int expReward = StrategyGameData.Instance.stageConfig.opponentConfigArray[day].expReward;

        List<Character> players = CharacterLoader.Instance.PlayerTeamList;
        //+1关卡
        // The next main-mission fight loads the entry for this new day.
        StrategyGameData.Instance.profile.MissionDay = day + 1;
    }

   
    #endregion

    #region 统计数据记录
    /// <summary>
    /// 数据统计 角色id 战斗时间 统计时间
    /// </summary>
    /// <param name="characterID"></param>
    /// <param name="value"></param>
    /// <param name="type"></param>
    public void StatisticsData(int characterID, float value, statisType type)
    {
        // Damage and damage taken accumulate, while time replaces the stored value, so a time of
        // 42 followed by 90 leaves 90.
        for (int i = 0; i < mStatisDataLis.Count; i++)
        {
            if (characterID == mStatisDataLis[i].id)
            {
                switch (type)
                {
                    case statisType.damage://输出伤害计算
                        mStatisDataLis[i].output += value;
                        break;
                    case statisType.take_damage://承受伤害计算
                        mStatisDataLis[i].suffer += value;
                        break;
                    case statisType.time://存活时间
                        Debug.Log("StatisticsData-------" + characterID + "----------" + mStatisDataLis[i].time + "+" + value);
                        mStatisDataLis[i].time = value;
                        break;
                }
                // Only the first matching entry is updated, and each id gets at most one entry
                // through this method.
                return;
            }
        }

        // When there is no entry yet, a new one starts with all fields at zero and takes this
        // first value.
        StatisData statisData = new StatisData();
        statisData.id = characterID;
        switch (type)
        {
            case statisType.damage://输出伤害计算
                statisData.output += value;
                break;
            case statisType.take_damage://承受伤害计算
                statisData.suffer += value;
                break;
            case statisType.time://存活时间
                statisData.time = value;
                break;
        }
        mStatisDataLis.Add(statisData);
    }
    //初始化统计数据
    private void InitStatisticsData()
    {
        mStatisDataLis.Clear();

    }
    //统计数据整理另存页面数据中
    private void SynchronousData()
    {
        // The shared list is replaced rather than appended to, so it reflects this fight only.
        StrategyGameData.Instance.statisticalDataConfig.statisticalData.Clear();//清空统计数据

        for (int i = 0; i < mStatisDataLis.Count; i++)
        {
            StatisticalData statisticalData = new StatisticalData();
            statisticalData.characterId = mStatisDataLis[i].id;
            // The int casts truncate, so 12.7 damage is stored as 12.
            statisticalData.totalOutput = (int)mStatisDataLis[i].output;
            statisticalData.totalSuffer = (int)mStatisDataLis[i].suffer;
            statisticalData.survivalTime = (int) mStatisDataLis[i].time;
            StrategyGameData.Instance.statisticalDataConfig.statisticalData.Add(statisticalData);
        }
    }
    #endregion
}
