using System;

/// <summary>A passive skill; StrategyGameData.skillArray is indexed by skillId.</summary>
[Serializable]
public class Skill
{
    public int skillId;
    /// <summary>A hero holds at most one skill of a group.</summary>
    public int groupId;
    /// <summary>1-based.</summary>
    public int level;
    /// <summary>Icon sprite (Resources path).</summary>
    public string resourcePath;
    /// <summary>Positive skill (true) or a negative one.</summary>
    public bool toneUp;
}

/// <summary>A hero attack; StrategyGameData.attackDataArray is indexed by attackId.</summary>
[Serializable]
public class BasicAttackData
{
    public int attackId;
    public AttackType attackType;
    public float maxDistance;
    /// <summary>Icon sprite (Resources path).</summary>
    public string resourcePath;
}

/// <summary>Blood (health) settings of a character kind; no field is read.</summary>
[Serializable]
public class CharacterBloodConfig
{
}

/// <summary>A particle effect setting of DeadParticleConfig; no field is read.</summary>
[Serializable]
public class ParticleData
{
}
