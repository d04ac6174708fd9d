public enum CharacterType
{
    Player,
    Opponent,
}

/// <summary>SHOW: a hero shown on the home or jail screen, not fighting. FIGHT: a unit in the fight scene.</summary>
public enum CharacterMode
{
    SHOW,
    FIGHT,
}

public enum CharacterState
{
    GROUND,
    SPECIAL,
    DEAD,
}

public enum SpecialMovementType
{
    WALKRIGHT,
}

public enum CameraMode
{
    FollowTarget,
    Zoom,
}

public enum AttackAvoidType
{
    JUMP,
    CROUCH,
    HIDE,
}

/// <summary>MAIN_MISSION must stay 0 (WinView tests the value 0).</summary>
public enum GameMode
{
    MAIN_MISSION,
    FOR_GOLD,
    NEVER_END,
}

public enum BountyDifficulty
{
    EASY,
    NORMAL,
    HARD,
}

/// <summary>Endless run: start over, go on from the last day, or replay the peak day.</summary>
public enum NEVERMODETYPE
{
    NEWSTART,
    GOON,
    TOP,
}

/// <summary>The value is the index in achievementObjectArray and the offset of the text keys 182+ and 252+.</summary>
public enum AchievementType
{
    Clearance,
    BountyHunter,
    FacesPass,
    WatchAds,
    HeroCount,
    Permission,
    PreparationsUnderway,
    Impatient,
    OfficialAction,
    WasteUtilization,
}

/// <summary>The value indexes heroTypeSpriteArray and LevelUpReward.blood / attackValue.</summary>
public enum HeroType
{
    Defencer,
    Attacker,
    FarAttacker,
    Wizard,
    Piker,
}

/// <summary>The value indexes the per-level sprite, pool and skill tables.</summary>
public enum HeroLevel
{
    Level0,
    Level1,
    Level2,
    Level3,
    Level4,
}

/// <summary>NONE: never offered for recruiting.</summary>
public enum RecruitPoolType
{
    NONE,
    PRIMARY_POOL,
    SECONDARY_POOL,
}

/// <summary>Order matters: BGHomeLoader picks one by a random 0..2.</summary>
public enum WeatherType
{
    DAY,
    NIGHT,
    RAIN,
}

public enum CharacterBloodConfigType
{
}

public enum AttackType
{
    NORMAL,
    ENERGY,
    MANUAL,
    DIAN_ACTIVE,
}

public enum statisType
{
    damage,
    take_damage,
    time,
}

public enum sortType
{
    quality,
    attack,
    hp,
}

public enum ItemType
{
    EXP,
    GOLD,
    HEAL_SCORE,
}
