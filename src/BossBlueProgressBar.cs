using UnityEngine;
using UnityEngine.UI;

/// <summary>The boss's energy bar: fills as its energy attack cools down, full when the attack is ready.</summary>
public class BossBlueProgressBar : MonoBehaviour
{
    private Image image;

    /// <summary>The boss the bar is bound to (null until Init).</summary>
    public Character instance { get; private set; }

    public void Init(Character boss)
    {
        instance = boss;
        image = GetComponent<Image>();
    }

    public void RefreshProgress()
    {
        if (instance == null || image == null)
        {
            return;
        }
        int slot = (int)BasicAttacks.AttackTypeIndex.EnergyAttack;
        var basicAttacks = instance.BasicAttacks;
        image.fillAmount = basicAttacks.attacks[slot] == null ? 0f : 1f - basicAttacks.CooldownTimers[slot] / basicAttacks.CoolDownTimes[slot];
    }
}
