using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using ZendaRa;

/// <summary>
/// The player's save: currencies, progress and the lineup. The asset gives a new game's values;
/// Init replaces them with the saved ones, and every setter saves its value in the profile table
/// (one key/value row per value, the lineup as Team0..Team3).
/// </summary>
[Serializable]
public class StrategyGameProfile
{
    private const string Table = "profile";

    [SerializeField]
    private int gold;
    [SerializeField]
    private int sliver;
    [SerializeField]
    private int missionDay;
    [SerializeField]
    private int recruitLevel;
    [SerializeField]
    private int heroCount;
    [SerializeField]
    private int adsCount;
    /// <summary>Hero id per lineup slot, -1 for an empty slot.</summary>
    [SerializeField]
    private int[] currentPlayerTeam = { -1, -1, -1, -1 };

    private DbAccess dbAccess;

    /// <summary>Raised whenever AdsCount changes (a rewarded ad was watched).</summary>
    public event Action AdsFinishedEvent;

    public int Gold { get { return gold; } set { gold = value; Save("Gold", value); } }
    public int Sliver { get { return sliver; } set { sliver = value; Save("Sliver", value); } }
    public int MissionDay { get { return missionDay; } set { missionDay = value; Save("MissionDay", value); } }
    public int RecruitLevel { get { return recruitLevel; } set { recruitLevel = value; Save("RecruitLevel", value); } }
    public int HeroCount { get { return heroCount; } set { heroCount = value; Save("HeroCount", value); } }

    public int AdsCount
    {
        get { return adsCount; }
        set
        {
            adsCount = value;
            Save("AdsCount", value);
            if (AdsFinishedEvent != null)
            {
                AdsFinishedEvent();
            }
        }
    }

    /// <summary>Saved when assigned; changing the array in place is not saved.</summary>
    public int[] CurrentPlayerTeam
    {
        get { return currentPlayerTeam; }
        set
        {
            currentPlayerTeam = value;
            for (int i = 0; i < currentPlayerTeam.Length; ++i)
            {
                Save("Team" + i, currentPlayerTeam[i]);
            }
        }
    }

    /// <summary>Loads the saved values; later writes go through this DbAccess.</summary>
    public void Init(DbAccess dba)
    {
        dbAccess = dba;
        var saved = new Dictionary<string, int>();
        using (IDataReader reader = dbAccess.ReadFullTable(Table, string.Empty))
        {
            while (reader.Read())
            {
                saved[reader.GetString(reader.GetOrdinal("key"))] = reader.GetInt32(reader.GetOrdinal("value"));
            }
        }
        Load(saved, "Gold", ref gold);
        Load(saved, "Sliver", ref sliver);
        Load(saved, "MissionDay", ref missionDay);
        Load(saved, "RecruitLevel", ref recruitLevel);
        Load(saved, "HeroCount", ref heroCount);
        Load(saved, "AdsCount", ref adsCount);
        for (int i = 0; i < currentPlayerTeam.Length; ++i)
        {
            Load(saved, "Team" + i, ref currentPlayerTeam[i]);
        }
    }

    private static void Load(Dictionary<string, int> saved, string key, ref int field)
    {
        int value;
        if (saved.TryGetValue(key, out value))
        {
            field = value;
        }
    }

    private void Save(string key, int value)
    {
        dbAccess.SetProfileValue(key, value);
    }
}
