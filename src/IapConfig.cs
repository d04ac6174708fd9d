/*
 * Keeps the purchase flags in memory, each one mirrored to a PlayerPrefs integer under the key at
 * the same index in Keys. Init must run first to load them. Every property setter writes both the
 * array slot and the stored value, so each property's index has to match its key's position in
 * Keys.
 */
using System;
using UnityEngine;

/// <summary>
/// Non-consumable purchases and spent first-purchase bonuses, kept in PlayerPrefs.
/// </summary>
[Serializable]
public class IapConfig
{
    private static readonly string[] Keys =
    {
        "iap_game_speedup_x2", "iap_new_recruit_same_exp", "iap_hero_slot_pack",
        "iap_cancel_gold_bonus0", "iap_cancel_gold_bonus1", "iap_cancel_gold_bonus2",
        "iap_cancel_gold_bonus3", "iap_cancel_gold_bonus4", "iap_cancel_gold_bonus5",
    };

    /// <summary>
    /// Sized from Keys, so adding a key adds a slot; every flag reads false until Init runs.
    /// </summary>
    private bool[] flags = new bool[Keys.Length];

    public bool HaveGameSpeedUpX2 { get { return flags[0]; } set { Set(0, value); } }
    public bool HaveNewRecruitSameEXP { get { return flags[1]; } set { Set(1, value); } }
    public bool HaveHeroSlotPackIap { get { return flags[2]; } set { Set(2, value); } }
    public bool CancelGoldBonus_Pack0 { get { return flags[3]; } set { Set(3, value); } }
    public bool CancelGoldBonus_Pack1 { get { return flags[4]; } set { Set(4, value); } }
    public bool CancelGoldBonus_Pack2 { get { return flags[5]; } set { Set(5, value); } }
    public bool CancelGoldBonus_Pack3 { get { return flags[6]; } set { Set(6, value); } }
    public bool CancelGoldBonus_Pack4 { get { return flags[7]; } set { Set(7, value); } }
    public bool CancelGoldBonus_Pack5 { get { return flags[8]; } set { Set(8, value); } }

    /// <summary>Loads the saved flags.</summary>
    public void Init()
    {
        for (int i = 0; i < Keys.Length; ++i)
        {
            // Only a stored 1 counts as true; a missing key falls back to 0, so false.
            flags[i] = PlayerPrefs.GetInt(Keys[i], 0) == 1;
        }
    }

    private void Set(int index, bool value)
    {
        flags[index] = value;
        // Written as 1 or 0, the same encoding Init reads back.
        PlayerPrefs.SetInt(Keys[index], value ? 1 : 0);
    }
}
