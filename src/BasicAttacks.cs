using UnityEngine;

/// <summary>
/// A character's attacks, one per slot of AttackTypeIndex (null where the character has none), with
/// their cooldowns. The manual attack only fires after SetManualAttackAvailable.
/// </summary>
public class BasicAttacks : MonoBehaviour
{
    public enum AttackTypeIndex
    {
        ManualAttack,
        NormalAttack,
        EnergyAttack,
    }

    /// <summary>Full cooldown per slot, in seconds.</summary>
    public float[] CoolDownTimes = { 12f, 1.5f, 8f };

    [HideInInspector]
    public BasicAttackData[] attacks;

    /// <summary>Seconds left per slot; the array is kept for the fight (ManualSkillButton holds it).</summary>
    [HideInInspector]
    public float[] CooldownTimers;

    /// <summary>Slot of the manual attack, or -1 when the character has none.</summary>
    public int ManualAttackIndex { get; private set; } = -1;

    private bool manualRequested;

    /// <summary>Takes the attacks from the character's data; manual and energy attacks start cooling down.</summary>
    public void Init(CharacterData data)
    {
        attacks = new[] { Find(data.ManualAttackID), Find(data.NormalAttackID), Find(data.EnergyAttackID) };
        ManualAttackIndex = attacks[(int)AttackTypeIndex.ManualAttack] != null ? (int)AttackTypeIndex.ManualAttack : -1;
        CooldownTimers = new[] { CoolDownTimes[(int)AttackTypeIndex.ManualAttack], 0f, CoolDownTimes[(int)AttackTypeIndex.EnergyAttack] };
        manualRequested = false;
    }

    /// <summary>Makes the manual attack the next one to fire.</summary>
    public void SetManualAttackAvailable()
    {
        manualRequested = ManualAttackIndex != -1;
    }

    /// <summary>The slot to use next: a requested manual attack, a ready energy attack, else the normal one (-1: none).</summary>
    public int NextAttack()
    {
        if (manualRequested)
        {
            return (int)AttackTypeIndex.ManualAttack;
        }
        int energy = (int)AttackTypeIndex.EnergyAttack;
        if (attacks[energy] != null && (CooldownTimers[energy] <= 0 || attacks[(int)AttackTypeIndex.NormalAttack] == null))
        {
            return energy;
        }
        return attacks[(int)AttackTypeIndex.NormalAttack] != null ? (int)AttackTypeIndex.NormalAttack : -1;
    }

    public void Tick(float deltaTime)
    {
        for (int i = 0; i < CooldownTimers.Length; i++)
        {
            CooldownTimers[i] = Mathf.Max(0f, CooldownTimers[i] - deltaTime);
        }
    }

    /// <summary>Restarts the slot's cooldown after it fired.</summary>
    public void Fired(int slot)
    {
        CooldownTimers[slot] = CoolDownTimes[slot];
        if (slot == (int)AttackTypeIndex.ManualAttack)
        {
            manualRequested = false;
        }
    }

    private static BasicAttackData Find(int id)
    {
        return id >= 0 ? StrategyGameData.Instance.attackDataArray[id] : null;
    }
}
