/*
 * Holds the game's serialized configuration and per-hero save data, plus a singleton container
 * that wires database access and loads saved rows at startup. StrategyGameData.Init sets Instance,
 * hands the shared DbAccess to each CharacterData and AchievementObject, then overwrites their
 * saved fields from the character_data and achievement tables before initializing the recruit,
 * purchase and mission configs. Property setters on those objects persist each change at once:
 * they update one column by key and insert the full row when the update reports zero. Recruit and
 * SkillReplace read StrategyGameData.Instance to draw hero candidates and list replaceable skills.
 * Recruit and mission state outside the database is kept in PlayerPrefs.
 */
using UnityEngine;
using ZendaRa;
using System;
using System.Collections.Generic;
using System.Data;

[Serializable]
public class CharacterData : ZendaRaObject
{
	[Header("英雄数据")]
	public int id;
	public string name;
	public bool isWoman;
	public HeroLevel heroLevel;
	public HeroType heroType;
	public RecruitPoolType recruitPoolType;
	public string resourcePath;
	public string profileSpritePath;
	public string halfBodySpritePath;
	public string wholeBodySpritePath;
	public CharacterBloodConfigType bloodConfigType;

	[SerializeField]
	private float defenceValue = 1f;
	/// <summary>
	/// Not serialized, so exp and level start at zero in the asset and only gain values from a
	/// saved row or a setter.
	/// </summary>
	private int exp;
	private int level;
	[SerializeField]
	private float maxBlood;
	[SerializeField]
	private float attackValue;
	[SerializeField]
	private bool employ;

	public int ManualAttackID = -1;
	public int EnergyAttackID = -1;
	public int NormalAttackID = -1;

	/// <summary>
	/// A value of -1 marks an empty skill slot; SkillReplace skips such slots when comparing skill
	/// groups.
	/// </summary>
	[SerializeField]
	private int skill0 = -1;
	[SerializeField]
	private int skill1 = -1;
	[SerializeField]
	private int skill2 = -1;
	[SerializeField]
	private int skill3 = -1;

	public string BiagraphyKey;


	/// <summary>
	/// Dereferenced by every setter, LevelUp and InsertToDatabase; it is only assigned by
	/// SetDatabaseAccess.
	/// </summary>
	protected DbAccess dbAccess;

	public int Exp
	{
        set
        {
            // Stores and saves the new total first, then scans expToLevelArray in order for the
            // first entry whose threshold is at least the new exp.
            exp = value;
            // Updates the exp column of the row matching id; a return of zero sends the full row
            // through InsertToDatabase, which already sees the new exp.
            int ret = dbAccess.UpdateInto("character_data",new string[]{"exp"},new int[]{exp}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
            var levelConfig = StrategyGameData.Instance.levelUpConfig;
            for (int i = 0; i < levelConfig.expToLevelArray.Length; ++i)
            {
                if (levelConfig.expToLevelArray[i].exp >= exp)
                {
                    // A match at index 0 changes nothing; at a later index the gap between that
                    // entry's level and the current level sets how many rewards apply. Example:
                    // thresholds 0, 100, 250 with levels 1, 2, 3, current level 1 and exp 150:
                    // index 2 matches first, so the gap is 3 - 1 = 2.
                    if (i > 0)
                    {
                        int levelChange = levelConfig.expToLevelArray[i].level - level;
                        if (levelChange < 1)
                        {
                            break;
                        }
                        for (int m = 0; m < levelChange; m++)
                        {
                            var rewardConfigs = StrategyGameData.Instance.levelUpConfig.levelUpRewardArray;
                            foreach (var rewardConfig in rewardConfigs)
                            {
                                if (rewardConfig.heroType == heroType)
                                {
                                    // level + 1 reads the field already raised by the previous
                                    // LevelUp, so each pass climbs one level; every reward entry
                                    // with a matching heroType is applied, indexing its arrays by
                                    // the integer heroType.
                                    LevelUp(level + 1, maxBlood + rewardConfig.blood[(int)heroType], attackValue + rewardConfig.attackValue[(int)heroType]);
                                }
                            }
                        }
                    }
                    // Stops at the first entry that reaches exp; when no entry reaches it, no
                    // level change happens.
                    break;
                }
            }
		}
		get
		{
			return exp;
		}
	}

	public int Level
	{
        set
        {
            level = value;
            // Same write pattern as Exp, with the value sent as text; missing rows are inserted
            // whole.
            int ret = dbAccess.UpdateInto("character_data",new string[]{"level"},new string[]{level.ToString()}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
		}
		get
		{
			return level;
		}
	}

	public float MaxBlood
	{
        set
        {
            maxBlood = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"blood"},new string[]{maxBlood.ToString()}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
		}
		get
		{
			return maxBlood;
		}
	}

	public float AttackValue
	{
        set
		{
            attackValue = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"attack_value"},new string[]{attackValue.ToString()}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
		}
		get
		{
			return attackValue;
		}
	}

	public float DefenceValue
	{
        set
        {
            defenceValue = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"defence_value"},new string[]{defenceValue.ToString()}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
        }
        get
        {
            return defenceValue;
        }
	}

	public int Skill0
	{
        set
        {
            skill0 = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"skill0"},new int[]{skill0}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
            
        }
        get
		{
			return skill0;
		}
	}

    public int Skill1
    {
        set
        {
            skill1 = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"skill1"},new int[]{skill1}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
            
        }
        get
        {
            return skill1;
        }
    }

    public int Skill2
    {
        set
        {
            skill2 = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"skill2"},new int[]{skill2}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }

        }
        get
		{
			return skill2;
		}
	}

	public int Skill3
	{
        set
        {
            skill3 = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"skill3"},new int[]{skill3 }, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }

        }
        get
        {
            return skill3;
        }
    }

	public bool Employ
	{
		set
		{
			employ = value;
            // The table stores the flag as 1 or 0, and StrategyGameData.Init reads any nonzero
            // value as true.
            int employ_ = employ ? 1 : 0;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"employ"},new int[]{employ_ }, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
        }
        get
        {
            return employ;
        }
    }

    /// <summary>
    /// Overrides the base property so the count is also saved to the ads_finished column.
    /// </summary>
    public override int AdsFinished
    {
        set
        {
            adsFinished = value;
            int ret = dbAccess.UpdateInto("character_data",new string[]{"ads_finished"},new int[]{adsFinished}, " id=" + id);
            if (ret == 0)
            {
                InsertToDatabase();
            }
        }
        get
        {
            return adsFinished;
        }
    }

    /// <summary>
    /// StrategyGameData.Init calls this for every entry in characterDataArray before loading rows.
    /// </summary>
    public void SetDatabaseAccess(DbAccess dba)
    {
        dbAccess = dba;
    }

    /// <summary>
    /// 从配置文件获取的属性不能写进数据库
    /// </summary>
    public void SetWriteableData(int exp, int level, float maxBlood, float attackValue, float defenceValue, int sk0, int sk1, int sk2, int sk3, bool employ, int adsFinished)
    {
        // Assigns the backing fields directly instead of through the setters, so loading a row
        // causes no database write and no level-up pass.
        this.exp = exp;
        this.level = level;
        this.maxBlood = maxBlood;
        this.attackValue = attackValue;
        this.defenceValue = defenceValue;
        skill0 = sk0;
        skill1 = sk1;
        skill2 = sk2;
        skill3 = sk3;
        this.employ = employ;
        this.adsFinished = adsFinished;
    }

    /// <summary>
    /// Sets level, blood and attack together in one three-column update, falling back to a full
    /// insert when no row was updated; Exp and LevelUpConfig.AddExp call it once per level gained.
    /// </summary>
    public void LevelUp(int level, float blood, float attack)
    {
        this.level = level;
        maxBlood = blood;
        attackValue = attack;
        int ret = dbAccess.UpdateInto("character_data", new string[] {"level", "blood", "attack_value" },
        new string[] { this.level.ToString(),
                        maxBlood.ToString(),
                        attackValue.ToString() }, " id=" + id);
        if (ret == 0)
        {
            InsertToDatabase();
        }
    }
    /// <summary>
    /// Writes every saved column from the current fields; the empty using block disposes the
    /// returned reader at once, as nothing is read from it.
    /// </summary>
    private void InsertToDatabase()
    {
        int employ_ = employ ? 1 : 0;
        using (IDataReader reader = dbAccess.InsertIntoSpecific("character_data", new string[]
                    { "id", "exp", "level", "blood", "attack_value", "defence_value", "skill0", "skill1", "skill2", "skill3", "employ" ,"ads_finished"},
                    new string[] { id .ToString(),
                                    exp.ToString(),
                                    level.ToString(),
                                    maxBlood.ToString(),
                                    attackValue.ToString(),
                                    defenceValue.ToString(),
                                    skill0.ToString(),
                                    skill1.ToString(),
                                    skill2.ToString(),
                                    skill3.ToString(),
                                    employ_.ToString(),
                                    adsFinished.ToString()
                                })) { }
    }
}

[Serializable]
public class ExpToLevel
{
	public int level;
	public int exp;
}

[Serializable]
public class LevelUpReward
{
	public HeroType heroType;
	public float[] blood;
	public float[] attackValue;
}

[Serializable]
public class LevelUpConfig
{
	public ExpToLevel[] expToLevelArray;
	public LevelUpReward[] levelUpRewardArray;

    /// <summary>
    /// Returns the index of the bracket holding exp, not the level field. With thresholds 0, 100,
    /// 250: exp 150 satisfies 100 &lt;= 150 &lt; 250 and returns 1, exp 300 falls to the last-entry
    /// check and returns 2, and any exp below the first threshold returns -1. Relies on ascending
    /// thresholds and a non-empty array.
    /// </summary>
    public int ExpToLevel(int exp)
    {
        for (int i = 0; i < expToLevelArray.Length - 1; ++i)
        {
            if (expToLevelArray[i].exp <= exp &&
                expToLevelArray[i + 1].exp > exp)
            {
                return i;
            }
        }
        if (exp >= expToLevelArray[expToLevelArray.Length - 1].exp)
        {
            return expToLevelArray.Length - 1;
        }
        return -1;
    }

    /// <summary>
    /// Adds exp, then applies one reward per level between the current Level and the bracket index
    /// from ExpToLevel.
    /// </summary>
    public bool AddExp(int characterId, int exp)
    {
        var character = StrategyGameData.Instance.characterDataArray[characterId];
        // This assignment runs the Exp setter, so saving and that setter's own level-up pass
        // happen before the loop below reads Level.
        character.Exp += exp;
        int level = ExpToLevel(character.Exp);
        int heroType = (int)character.heroType;
        // The bound is fixed at the start, since each LevelUp raises character.Level.
        for (int i = character.Level; i < level; ++i)
        {
            int newLevel = character.Level + 1;
            // Only the first reward entry matching the hero type is applied for each level.
            foreach (var reward in levelUpRewardArray)
            {
                if (reward.heroType == character.heroType)
                {
                    character.LevelUp(newLevel, character.MaxBlood + reward.blood[heroType], character.AttackValue + reward.attackValue[heroType]);
                    break;
                }
            }
        }
        // Returns false on every path.
        return false;
    }
}

[Serializable]
public class RecruitLevelChance
{
	public float poolChance;
	public float[] levelChanceArray;
}

[Serializable]
public class RecruitConfig
{
	/// <summary>
	/// Set to true by Init whenever the purchase key exists in PlayerPrefs.
	/// </summary>
	bool buyIncreaseChanceProduct;
    public ZendaRaObject recruitFreshProduct;
    public ZendaRaObject[] recruitLevelUpProduct;
	public RecruitLevelChance[] primaryPoolChanceArray;
	public RecruitLevelChance[] secondaryPoolChanceArray;
	/// <summary>
	/// Indexed by the profile's RecruitLevel to give how many candidates GetCandidateList draws.
	/// </summary>
	public int[] recruitLevelToMaxCountArray;
    private string BUY_PRODUCT_KEY = "buy_recruit_product";
    private string CURRENT_RECRUIT_CANDIDATE_KEY = "recruit_candidate_key";
    private List<int> currentRecruitCandidateList;

	public bool BuyIncreaseChanceProduct
	{
		get
		{
			return buyIncreaseChanceProduct;
		}
		// Only a true value writes to PlayerPrefs; the stored int does not matter because Init
		// checks only HasKey, and assigning false leaves a saved key in place.
		set
		{
			buyIncreaseChanceProduct = value;
			if (buyIncreaseChanceProduct)
			{
				PlayerPrefs.SetInt(BUY_PRODUCT_KEY, 0);
			}
		}
	}

    public List<int> CurrentRecruitCandidateList
    {
        get
        {
            return currentRecruitCandidateList;
        }
        // Copies the list into an int array and saves it under the candidate key; assigning null
        // throws on Count.
        set
        {
            currentRecruitCandidateList = value;
            int[] intArray = new int[currentRecruitCandidateList.Count];
            for (int i = 0; i < intArray.Length; ++i)
            {
                intArray[i] = currentRecruitCandidateList[i];
            }
            PlayerPrefsX.SetIntArray(CURRENT_RECRUIT_CANDIDATE_KEY, intArray);
        }
    }

    /// <summary>
    /// Edits the serialized chance arrays in place, so each call compounds the adjustments on the
    /// same arrays.
    /// </summary>
    public void Init()
    {
        if (PlayerPrefs.HasKey(BUY_PRODUCT_KEY))
        {
            buyIncreaseChanceProduct = true;
            float[] levelChanceArray;
            float boost;
            for (int i = 0; i < primaryPoolChanceArray.Length; ++i)
            {
                levelChanceArray = primaryPoolChanceArray[i].levelChanceArray;
                // Example: a last weight of 0.05 gives a boost of 0.1, so the last weight becomes
                // 0.15 and the first drops by 0.1, clamped to the range 0 to 1.
                boost = 2f * levelChanceArray[levelChanceArray.Length - 1];
                levelChanceArray[levelChanceArray.Length - 1] += boost;
                levelChanceArray[0] = Mathf.Clamp(levelChanceArray[0] - boost, 0, 1f);
            }
            for (int i = 0; i < secondaryPoolChanceArray.Length; ++i)
            {
                levelChanceArray = secondaryPoolChanceArray[i].levelChanceArray;
                boost = 2f * levelChanceArray[levelChanceArray.Length - 1];
                levelChanceArray[levelChanceArray.Length - 1] += boost;
                levelChanceArray[0] = Mathf.Clamp(levelChanceArray[0] - boost, 0, 1f);
            }
        }

        // The saved list replaces currentRecruitCandidateList only when an array comes back;
        // otherwise the field keeps whatever it held.
        int[] savedCandidates = PlayerPrefsX.GetIntArray(CURRENT_RECRUIT_CANDIDATE_KEY);
        if (savedCandidates != null)
        {
            currentRecruitCandidateList = new List<int>();
            for (int i = 0; i < savedCandidates.Length; ++i)
            {
                currentRecruitCandidateList.Add(savedCandidates[i]);
            }
        }
        // Primary pools alone then move a further 0.02 from index 0 to index 4, so each primary
        // levelChanceArray needs at least five entries.
        if(buyIncreaseChanceProduct)
        {
            for (int i = 0; i < primaryPoolChanceArray.Length; ++i)
            {
                primaryPoolChanceArray[i].levelChanceArray[0] -= 0.02f;
                primaryPoolChanceArray[i].levelChanceArray[4] += 0.02f;
            }
        }
	}
}
	
[Serializable]
public class SkillReplaceConfig
{
	public SkillReplaceData[] skillReplaceDataArray;
    public ZendaRaObject[] herolevelSkillSlotUnlockObject;
}

[Serializable]
public class SkillReplaceData : ZendaRaObject
{
	public HeroLevel heroLevel;
    [Header("技能池")]
	public int[] skillIdArray;
}

[Serializable]
public class DeadParticleConfig
{
	public ParticleData killByWizardParticle;
	public ParticleData killByNormalHeroParticle;
}

[Serializable]
public class OpponentTeam
{
	public int boosId;
	public int[] oneBatchTeam;
}

[Serializable]
public class OpponentTeamConfigOneDay
{
	public int stageId;
    public string stageName;
	public OpponentTeam[] teamArray;
	public int expReward;
	public int goldReward;
	public int SilverReward;
}

[Serializable]
public class StateConfig
{
	public OpponentTeamConfigOneDay[] opponentConfigArray;
}

[Serializable]
public class MissionNotice
{
    public int startDay;
    public int endDay;
    public string prefabPath;
}

[Serializable]
public class MissionNoticeConfig
{
	public MissionNotice[] missionNoticeArray;
}

[Serializable]
public class HeroSlotUnlockObject: ZendaRaObject
{
    public int slotNumber;
}

[Serializable]
public class HeroSlotUnlockConfig
{
	public HeroSlotUnlockObject[] heroSlotUnlockObjectArray;
}

[Serializable]
public class NPCTalk
{
    public int id;
    public int startDay;
    public int endDay;
    public int textKey;
}

[Serializable]
public class NPCTalkConfig
{
    public NPCTalk[] MainnpcTalkArray;
   
    public NPCTalk[] npcTalkArray;
}

[Serializable]
public class MissionConfig
{
	const string ENDLESS_DAY_KEY = "endless_to_day";
	const string ENDLESS_REWARD_TO_DAY_KEY = "endless_reward_to_day";
	const string MAX_ENDLESS_DAY_KEY = "max_endless_to_day";
	const string FORGOLDASMISSIONDAY_EASY_KEY = "forGoldModeAsMissionDay_Easy";
	const string FORGOLDASMISSIONDAY_NORMAL_KEY = "forGoldModeAsMissionDay_Normal";
	const string FORGOLDASMISSIONDAY_HARD_KEY = "forGoldModeAsMissionDay_Hard";
	int forGoldModeAsMissionDay_easy;
	int forGoldModeAsMissionDay_normal;
	int forGoldModeAsMissionDay_hard;

	[HideInInspector]
	public BountyDifficulty difficulty;
    [HideInInspector]
    public GameMode currentGameMode;
	public NEVERMODETYPE curNeverModeType;

	public int forGoldModeAsMissionDay_Easy
	{
		get
		{
			return forGoldModeAsMissionDay_easy;
		}
		set
		{
			forGoldModeAsMissionDay_easy = value;
			PlayerPrefs.SetInt(FORGOLDASMISSIONDAY_EASY_KEY, forGoldModeAsMissionDay_easy);
		}
	}

	public int forGoldModeAsMissionDay_Normal
	{
		get
		{
			return forGoldModeAsMissionDay_normal;
		}
		set
		{
			forGoldModeAsMissionDay_normal = value;
			PlayerPrefs.SetInt(FORGOLDASMISSIONDAY_NORMAL_KEY, forGoldModeAsMissionDay_normal);
		}
	}

	public int forGoldModeAsMissionDay_Hard
	{
		get
		{
			return forGoldModeAsMissionDay_hard;
		}
		set
		{
			forGoldModeAsMissionDay_hard = value;
			PlayerPrefs.SetInt(FORGOLDASMISSIONDAY_HARD_KEY, forGoldModeAsMissionDay_hard);
		}
	}

	int endlessModeDay;
	int endlessModeRewardToDay;

	public int EndlessModeDay
	{
		set
		{
			endlessModeDay = value;
            // Caps the day at 220 before anything is saved.
            if (endlessModeDay > 220)
            {
                endlessModeDay = 220;
            }
			// Assigning through the property also saves the reward day, so after this setter the
			// reward day is never below the endless day.
			if (endlessModeDay > EndlessModeRewardToDay)
			{
                EndlessModeRewardToDay = endlessModeDay;
			}
			PlayerPrefs.SetInt(ENDLESS_DAY_KEY, endlessModeDay);
		}
		get
		{
			return endlessModeDay;
		}
	}

    /// <summary>
    /// Rounds the reward day down to a multiple of ten, for example 37 to 30, and saves it.
    /// </summary>
    public void SetEndlessFailStage()
    {
        EndlessModeRewardToDay = (endlessModeRewardToDay / 10)*10;
    }

    public int EndlessModeRewardToDay
	{
        set
        {
			endlessModeRewardToDay = value;
            PlayerPrefs.SetInt(ENDLESS_REWARD_TO_DAY_KEY, endlessModeRewardToDay);
        }
        get
        {
            return endlessModeRewardToDay;
        }
	}

	/// <summary>
	/// Keys never saved leave their fields untouched, except the hard-difficulty day, which falls
	/// back to 9.
	/// </summary>
	public void Init()
	{
		if (PlayerPrefs.HasKey(ENDLESS_DAY_KEY))
		{
			endlessModeDay = PlayerPrefs.GetInt(ENDLESS_DAY_KEY);
		}
		if (PlayerPrefs.HasKey(ENDLESS_REWARD_TO_DAY_KEY))
		{
			endlessModeRewardToDay = PlayerPrefs.GetInt(ENDLESS_REWARD_TO_DAY_KEY);
		}
        if (PlayerPrefs.HasKey(FORGOLDASMISSIONDAY_EASY_KEY))
		{
			forGoldModeAsMissionDay_easy = PlayerPrefs.GetInt(FORGOLDASMISSIONDAY_EASY_KEY);
		}
		if (PlayerPrefs.HasKey(FORGOLDASMISSIONDAY_NORMAL_KEY))
		{
			forGoldModeAsMissionDay_normal = PlayerPrefs.GetInt(FORGOLDASMISSIONDAY_NORMAL_KEY);
		}
		if (PlayerPrefs.HasKey(FORGOLDASMISSIONDAY_HARD_KEY))
		{
			forGoldModeAsMissionDay_hard = PlayerPrefs.GetInt(FORGOLDASMISSIONDAY_HARD_KEY);
		}
        else
        {
            forGoldModeAsMissionDay_hard = 9;
        }
	}
}


[Serializable]
public class AchievementObject
{
	public AchievementType aType;
    [SerializeField]
	int achieveCount;
	[SerializeField]
	int level;
	public int[] valueArray;
	public int[] rewardArray;

	protected DbAccess dbAccess;

	public int AchieveCount
	{
		set
		{
			achieveCount = value;
			int ret = dbAccess.UpdateInto("achievement", new string[] { "count" }, new int[] { achieveCount }, " atype=" + (int)aType);
			if (ret == 0)
			{
				InsertToDatabase();
			}
		}
		get
		{
			return achieveCount;
		}
	}
	public int Level
	{
		set
		{
			level = value;
			int ret = dbAccess.UpdateInto("achievement", new string[] { "level" }, new int[] { level }, " atype=" + (int)aType);
			if (ret == 0)
			{
				InsertToDatabase();
			}
		}
		get
		{
			return level;
		}
	}

	public void SetDatabaseAccess(DbAccess dba)
	{
		dbAccess = dba;
	}
    /// <summary>
    /// Loads saved values into the fields without writing to the database.
    /// </summary>
    public void Init(int count, int level)
    {
        achieveCount = count;
        this.level = level;
    }
    private void InsertToDatabase()
    {
        using (IDataReader reader = dbAccess.InsertIntoSpecific("achievement", new string[]
                    { "atype", "count", "level"},
                    new string[] {((int)aType).ToString(),
                                    achieveCount.ToString(),
                                    level.ToString(),
                                })) { }
    }
}


[Serializable]
public class AchievementConfig
{
	public AchievementObject[] achievementObjectArray;

	/// <summary>
	/// Reaches the array through StrategyGameData.Instance and indexes it by the enum value, so
	/// array order must match AchievementType; the += runs the AchieveCount setter, which saves the
	/// new total.
	/// </summary>
	public void AddAchievement(AchievementType type, int count)
	{
		StrategyGameData.Instance.achievementConfig.achievementObjectArray[(int)type].AchieveCount += count;
	}
}

[Serializable]
public class StatisticalDataConfig
{
    [Header("战斗总时长")]
    public int totalFightTime;
	[Header("每个角色的战斗数据")]
    public List<StatisticalData> statisticalData = new List<StatisticalData>();
}

[Serializable]
public class StatisticalData
{
    public int characterId;
    public int survivalTime;
    public int totalOutput;
    public int totalSuffer;
    /// <summary>
    /// Zeroes every counter so the entry can be reused.
    /// </summary>
    public void Init()
    {
        characterId = 0;
        survivalTime = 0;
        totalOutput = 0;
        totalSuffer = 0;
    }
}
[Serializable]
public class StrategyGameData : WriteableScriptableObject
{

	public static StrategyGameData Instance;

	public StrategyGameProfile profile;
	public CharacterData[] characterDataArray;
    public CharacterData[] opponentDataArray;
	public CharacterBloodConfig[] characterBloodConfigArray;
	public BasicAttackData[] attackDataArray;
	public Skill[] skillArray;
	public SkillReplaceConfig skillReplaceConfig;
	public LevelUpConfig levelUpConfig;
	public RecruitConfig recruitConfig;
	public StateConfig stageConfig;

	public DeadParticleConfig deadParticleConfig;
	public HeroSlotUnlockConfig heroSlotUnlockConfig;
	public MissionNoticeConfig missionNoticeConfig;
	public MissionConfig missionConfig;
	public AchievementConfig achievementConfig;
	[HideInInspector]
	public WeatherType currentWeather;
    public NPCTalkConfig npcTalkConfig;
    public StatisticalDataConfig  statisticalDataConfig;

	[HideInInspector]
	public IapConfig iapConfig;

	public override void Init()
	{
		base.Init();
		// Assigned before any data loads, so code reached later in this call can use the
		// singleton.
		Instance = this;

		// load data from database
          
		profile.Init(DatabaseAccess);

		// Database access is handed out before rows are applied, so any setter that runs
		// afterwards can write.
		for (int i = 0; i < characterDataArray.Length; ++i)
		{
			characterDataArray[i].SetDatabaseAccess(DatabaseAccess);
		}

		using (IDataReader reader = DatabaseAccess.ReadFullTable("character_data",string.Empty))
		{
			while (reader.Read())
			{
				// The saved id is used directly as an array index, so entry id must sit at index
				// id; an id outside the array throws. Heroes with no saved row keep their asset
				// values.
				int id = reader.GetInt32(reader.GetOrdinal("id"));
				CharacterData character = characterDataArray[id];
				character.SetWriteableData(reader.GetInt32(reader.GetOrdinal("exp")),
						reader.GetInt32(reader.GetOrdinal("level")),
						reader.GetFloat(reader.GetOrdinal("blood")),
						reader.GetFloat(reader.GetOrdinal("attack_value")),
						reader.GetFloat(reader.GetOrdinal("defence_value")),
						reader.GetInt32(reader.GetOrdinal("skill0")),
				        reader.GetInt32(reader.GetOrdinal("skill1")),
				        reader.GetInt32(reader.GetOrdinal("skill2")),
						reader.GetInt32(reader.GetOrdinal("skill3")),
						reader.GetInt32(reader.GetOrdinal("employ")) == 0 ? false : true,
                        reader.GetInt32(reader.GetOrdinal("ads_finished")));
			}
		}

		// Runs after character rows load; it applies purchase chance boosts and restores the saved
		// candidate list.
		recruitConfig.Init();

		for (int i = 0; i < achievementConfig.achievementObjectArray.Length; ++i)
		{
			achievementConfig.achievementObjectArray[i].SetDatabaseAccess(DatabaseAccess);
		}

		using (IDataReader reader = DatabaseAccess.ReadFullTable("achievement",string.Empty))
		{
			while (reader.Read())
			{
				// Same rule as for characters: atype is the array index.
				int type = reader.GetInt32(reader.GetOrdinal("atype"));
				AchievementObject achievement = achievementConfig.achievementObjectArray[type];
				achievement.Init(reader.GetInt32(reader.GetOrdinal("count")),
						reader.GetInt32(reader.GetOrdinal("level")));
			}
		}

		iapConfig.Init();
		missionConfig.Init();
	}

	/// <summary>
	/// Clears local data, sets the framework's ClearData flag, then asks a new OnlineGameData to
	/// clear server data, in that order.
	/// </summary>
	public void ClearGameData()
	{
		ClearData();
        ZendaRaFramework.ClearData = true;
        OnlineGameData onlineGameData = new OnlineGameData();
        onlineGameData.ClearServerData();

	}
}
/// <summary>
/// Draws recruit candidates from unemployed heroes, split into primary and secondary pool sets with
/// one list per hero level.
/// </summary>
public class Recruit
{
	/// <summary>
	/// Each heroLevel value must stay below this count, because Refresh indexes the pool lists by
	/// it.
	/// </summary>
	const int POOL_COUNT = 5;

	List<List<int>> primaryPools;
	List<List<int>> secondaryPools;
	RecruitConfig config;

	public Recruit()
	{
		config = StrategyGameData.Instance.recruitConfig;
		primaryPools = new List<List<int>>(POOL_COUNT);
		secondaryPools = new List<List<int>>(POOL_COUNT);

		for (int i = 0; i < POOL_COUNT; ++i)
		{
			primaryPools.Add(new List<int>());
			secondaryPools.Add(new List<int>());
		}
	}

	/// <summary>
	/// Rebuilds both pool sets from scratch: employed heroes and pool type NONE are left out,
	/// SECONDARY_POOL heroes go to secondaryPools and any other type to primaryPools.
	/// </summary>
	public void Refresh()
	{
		for (int i = 0; i < primaryPools.Count; ++i)
		{
			primaryPools[i].Clear();
		}
		for (int i = 0; i < secondaryPools.Count; ++i)
		{
			secondaryPools[i].Clear();
		}

		CharacterData[] characters = StrategyGameData.Instance.characterDataArray;
		List<List<int>> pool = null;
		for (int i = 0; i < characters.Length; i++)
		{
			CharacterData character = characters[i];

            if (character.Employ == false && character.recruitPoolType != RecruitPoolType.NONE)
            {

                pool = character.recruitPoolType == RecruitPoolType.SECONDARY_POOL ? secondaryPools : primaryPools;
				pool[(int)character.heroLevel].Add(character.id);
			}
		}
	}

	int GetCandidate()
	{
		// The first roll picks the pool set, using the chance row for the current recruit level.
		int recruitLevel = StrategyGameData.Instance.profile.RecruitLevel;
		float primaryPoolChance = config.primaryPoolChanceArray[recruitLevel].poolChance;

		RecruitLevelChance chance = null;
		List<List<int>> pool = null;
		if (UnityEngine.Random.Range(0f, 1f) < primaryPoolChance)
		{
			chance = config.primaryPoolChanceArray[recruitLevel];
			pool = primaryPools;
		}
		else
		{
			chance = config.secondaryPoolChanceArray[recruitLevel];
			pool = secondaryPools;
		}

		// Builds cumulative weights; for example weights 0.5, 0.3, 0.2 give 0.5, 0.8, 1.0.
		float[] sumChance = new float[chance.levelChanceArray.Length];
		for (int i = 0; i < sumChance.Length; i++)
		{
			for (int j = 0; j < i + 1; j++)
			{
				sumChance[i] += chance.levelChanceArray[j];
			}
		}

		// A second roll selects the first bucket whose cumulative weight exceeds it; a roll above
		// every sum leaves index at 0.
		int index = 0;
		float random = UnityEngine.Random.Range(0f, 1f);
		for (int i = 0; i < sumChance.Length; i++)
		{
			if (random < sumChance[i])
			{
				index = i;
				break;
			}
		}

		// If the chosen bucket is empty, later buckets are tried in order, wrapping modulo the
		// number of weights; from index 3 with five weights the order is 3, 4, 0, 1, 2.
		int count = pool.Count;
		int currentPool = 0;
		for ( ; count > 0; count--)
		{
			currentPool = index++ % sumChance.Length;
			if (pool[currentPool].Count > 0)
			{
				
				// Moves the last id into the picked slot and removes the last entry, so the drawn
				// hero cannot be drawn again before the next Refresh.
				int pickedIndex = UnityEngine.Random.Range(0, pool[currentPool].Count);
				int candidateId = pool[currentPool][pickedIndex];
				int lastPoolIndex = pool[currentPool].Count - 1;
				pool[currentPool][pickedIndex] = pool[currentPool][lastPoolIndex];
				pool[currentPool].RemoveAt(lastPoolIndex);
				return candidateId;
			}
		}
		// -1 means every bucket tried was empty.
		return -1;
	}

	public void Fire(int characterId)
	{
		// Saved through the Employ setter; the hero re-enters the pools at the next Refresh.
		StrategyGameData.Instance.characterDataArray[characterId].Employ = false;
	}

	/// <summary>
	/// Refreshes first, so one list never repeats a hero, and it can hold -1 entries when the pools
	/// run dry.
	/// </summary>
	public List<int> GetCandidateList()
	{
		Refresh();

		int recruitLevel = StrategyGameData.Instance.profile.RecruitLevel;
		int count = config.recruitLevelToMaxCountArray[recruitLevel];
		List<int> candidate = new List<int>();
		for (int i = 0; i < count; i++)
		{
			candidate.Add(GetCandidate());
		}

		return candidate;
	}
}
/// <summary>
/// Builds the list of skills a hero may choose when replacing one slot.
/// </summary>
public class SkillReplace
{
	List<int> skillReplaceIdList = new List<int>();

	public SkillReplace()
	{
	}

	public List<int> SkillReplaceIdList
	{
		get
		{
			return skillReplaceIdList;
		}
	}

	public void RefreshSkillReplaceList(CharacterData owner, int replaceSkillId)
	{
		// Clears the same list object, so callers holding SkillReplaceIdList see the new contents.
		skillReplaceIdList.Clear();

		SkillReplaceData[] datas = StrategyGameData.Instance.skillReplaceConfig.skillReplaceDataArray;

		SkillReplaceData data = null;
		// No break, so when several entries share the hero level the last one wins.
		for (int i = 0; i < datas.Length; ++i)
		{
			if (datas[i].heroLevel == owner.heroLevel)
			{
 
                data = datas[i];
			}
		}

        // Without a matching pool the list stays empty after the error is logged.
        if (data == null)
        {
            Debug.LogError("skill replace 配置错误");
            return;
        }

        int[] skillIdArray = data.skillIdArray;
		Skill[] skillArray = StrategyGameData.Instance.skillArray;
		// 根据技能池去找有没有可替换的技能组
		for (int i = 0; i < skillIdArray.Length; ++i)
		{
			Skill skill = skillArray[skillIdArray[i]];
            // A replaceSkillId of -1 stands for an empty slot and yields group -1; skill ids index
            // skillArray directly.
            int groupId = replaceSkillId == -1 ? -1 : skillArray[replaceSkillId].groupId;
            // Skills in the group being replaced are always offered, even though the owner holds
            // that group.
            if (skill.groupId == groupId)
			{
                skillReplaceIdList.Add(skill.skillId);
				continue;
			}
			// Any other skill whose group matches an equipped slot is left out; empty slots are
			// skipped. Example: owner holds groups 2 and 5 and replaces the group-2 skill, so
			// group-2 skills are listed, group-5 skills excluded, and all others listed.
			if (owner.Skill0 != -1 && skill.groupId == skillArray[owner.Skill0].groupId)
			{
				continue;
			}
			if (owner.Skill1 != -1 && skill.groupId == skillArray[owner.Skill1].groupId)
			{
				continue;
			}
			if (owner.Skill2 != -1 && skill.groupId == skillArray[owner.Skill2].groupId)
			{
				continue;
			}
			if (owner.Skill3 != -1 && skill.groupId == skillArray[owner.Skill3].groupId)
			{
				continue;
			}
			skillReplaceIdList.Add(skill.skillId);
		}
	}
}
