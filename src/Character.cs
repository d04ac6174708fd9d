using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;

/// <summary>
/// One hero or opponent, on the root of the hero prefab. In SHOW mode it only stands on the home or
/// jail screen and reports clicks through MouseDownEvent. In FIGHT mode, once PrepareAttack's delay is
/// over, it goes for the nearest living enemy, walks into the range of its next attack and strikes
/// whenever that attack's cooldown is over.
/// </summary>
public class Character : MonoBehaviour
{
    /// <summary>Damage factor per attack slot (BasicAttacks.AttackTypeIndex order): manual, normal, energy.</summary>
    private static readonly float[] DamageFactor = { 3f, 1f, 2f };

    /// <summary>
    /// The boss's warning time as sent in AvoidAttackStartEventArgs. FightView runs its warning bar for
    /// time × 2.234 s; the boss strikes when the bar ends.
    /// </summary>
    private const float AVOID_TIME = 1f;
    private const float AVOID_BAR_FACTOR = 2.234f;

    /// <summary>Seconds a dead body stays on the field before it is hidden.</summary>
    private const float CORPSE_TIME = 1f;

    /// <summary>Called with this character when it is clicked (jail candidates).</summary>
    public Action<Character> MouseDownEvent;

    private CharacterMode mode;
    private float blood;
    private bool fighting;
    private bool frozen;
    private bool walkRight;
    private float chargeLeft;
    private bool charging;
    private Character target;
    private AnimationBridge animationBridge;
    private UnitySpriteDirectionFacer facer;
    private GroundMovement groundMovement;
    private SpecialMovement specialMovement;

    public int CharacterId { get; private set; }

    public CharacterType CharacterType { get; private set; }

    public CharacterData CharacterData { get; private set; }

    public CharacterState State { get; set; }

    /// <summary>Health; a dead character keeps 0 (heals and the G key do not raise it).</summary>
    public float Blood
    {
        get { return blood; }
        set { blood = State == CharacterState.DEAD ? 0f : value; }
    }

    public float MaxBlood { get; private set; }

    public bool IsBoss { get; set; }

    public BasicAttacks BasicAttacks { get; private set; }

    /// <summary>True while engaged with an enemy; setting false drops the target and any boss warning.</summary>
    public bool Attacking
    {
        get { return target != null; }
        set
        {
            if (!value)
            {
                target = null;
                charging = false;
            }
        }
    }

    /// <summary>WALKRIGHT: walk right until the next wave is on the field.</summary>
    public SpecialMovementType specialMovementType
    {
        get { return SpecialMovementType.WALKRIGHT; }
        set { walkRight = true; }
    }

    /// <summary>The data of a player (characterDataArray[id]) or of an opponent (opponentDataArray entry with that id).</summary>
    public static CharacterData FindData(CharacterType type, int id)
    {
        if (type == CharacterType.Player)
        {
            return StrategyGameData.Instance.characterDataArray[id];
        }
        return Array.Find(StrategyGameData.Instance.opponentDataArray, d => d.id == id);
    }

    public void Initialize(CharacterType type, int id, CharacterMode mode)
    {
        CharacterType = type;
        CharacterId = id;
        this.mode = mode;
        CharacterData = FindData(type, id);
        State = CharacterState.GROUND;
        MaxBlood = CharacterData.MaxBlood;
        Blood = MaxBlood;
        gameObject.name = (type == CharacterType.Player ? "Hero" : "Enemy") + id;

        BasicAttacks = GetComponent<BasicAttacks>();
        BasicAttacks.Init(CharacterData);
        groundMovement = GetComponent<GroundMovement>();
        specialMovement = GetComponent<SpecialMovement>();
        animationBridge = GetComponentInChildren<AnimationBridge>();
        facer = GetComponentInChildren<UnitySpriteDirectionFacer>();
        facer.FacingRight = type == CharacterType.Player;
        animationBridge.Play("IDLE", true);
    }

    /// <summary>Starts fighting after delay seconds (scaled time); does nothing in SHOW mode.</summary>
    public void PrepareAttack(float delay)
    {
        if (mode == CharacterMode.FIGHT)
        {
            StartCoroutine(StartAttack(delay));
        }
    }

    public void SwitchDirection()
    {
        facer.FacingRight = !facer.FacingRight;
    }

    /// <summary>Freezes (true) or releases the character and its animation.</summary>
    public void SetFrozen(bool value)
    {
        frozen = value;
        animationBridge.SetPaused(value);
    }

    /// <summary>Takes damage from attacker; reports it for players and dies at 0 Blood.</summary>
    public void TakeDamage(Character attacker, float damage)
    {
        if (State == CharacterState.DEAD)
        {
            return;
        }
        damage = Mathf.Min(damage, Blood);
        Blood -= damage;
        var fightSceneManager = FightSceneManager.Instance;
        if (fightSceneManager != null)
        {
            if (attacker.CharacterType == CharacterType.Player)
            {
                fightSceneManager.StatisticsData(attacker.CharacterId, damage, statisType.damage);
            }
            if (CharacterType == CharacterType.Player)
            {
                fightSceneManager.StatisticsData(CharacterId, damage, statisType.take_damage);
            }
        }
        if (Blood <= 0)
        {
            Die();
        }
    }

    /// <summary>Damage of one strike: attack × factor less the target's defence, rounded, at least 1.</summary>
    public static float Damage(float attackValue, float factor, float defenceValue)
    {
        return Mathf.Max(1f, Mathf.Round(attackValue * factor - defenceValue));
    }

    private IEnumerator StartAttack(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (State != CharacterState.DEAD)
        {
            fighting = true;
            XJEventManager.Instance.PostNotification(XJEventType.CHARACTER_START_ATTACK, this, EventArgs.Empty);
        }
    }

    private void Update()
    {
        if (!fighting || frozen || State == CharacterState.DEAD)
        {
            return;
        }
        BasicAttacks.Tick(Time.deltaTime);
        if (charging)
        {
            chargeLeft -= Time.deltaTime;
            if (chargeLeft <= 0)
            {
                charging = false;
                StrikeAll();
            }
            return;
        }

        target = NearestEnemy();
        if (target == null)
        {
            if (walkRight)
            {
                State = CharacterState.SPECIAL;
                facer.FacingRight = true;
                specialMovement.WalkRight();
                animationBridge.Play("WALK", true);
            }
            else
            {
                animationBridge.Play("IDLE", true);
            }
            return;
        }
        if (walkRight)
        {
            walkRight = false;
            State = CharacterState.GROUND;
        }

        float dx = target.transform.position.x - transform.position.x;
        facer.FacingRight = dx >= 0;
        int slot = BasicAttacks.NextAttack();
        if (slot < 0)
        {
            return;
        }
        float range = BasicAttacks.attacks[slot].maxDistance;
        if (Mathf.Abs(dx) > range)
        {
            groundMovement.MoveTowards(target.transform.position.x - Mathf.Sign(dx) * range);
            animationBridge.Play("WALK", true);
        }
        else if (BasicAttacks.CooldownTimers[slot] <= 0 || slot == (int)BasicAttacks.AttackTypeIndex.ManualAttack)
        {
            Strike(slot);
        }
        else
        {
            animationBridge.Play("IDLE", true);
        }
    }

    private void Strike(int slot)
    {
        BasicAttacks.Fired(slot);
        animationBridge.Play("ATTACK", false);
        if (IsBoss && slot == (int)BasicAttacks.AttackTypeIndex.EnergyAttack)
        {
            // The boss announces its energy attack and strikes every hero when the warning ends.
            charging = true;
            chargeLeft = AVOID_TIME * AVOID_BAR_FACTOR;
            var args = new AvoidAttackStartEventArgs
            {
                avoidType = (AttackAvoidType)UnityEngine.Random.Range(0, 3),
                time = AVOID_TIME
            };
            XJEventManager.Instance.PostNotification(XJEventType.CHARACTER_AVOID_ATTACK_START, this, args);
            return;
        }
        Hit(target, DamageFactor[slot]);
    }

    private void StrikeAll()
    {
        foreach (var enemy in new List<Character>(Enemies()))
        {
            Hit(enemy, DamageFactor[(int)BasicAttacks.AttackTypeIndex.EnergyAttack]);
        }
    }

    private void Hit(Character enemy, float factor)
    {
        if (enemy != null && enemy.State != CharacterState.DEAD)
        {
            enemy.TakeDamage(this, Damage(CharacterData.AttackValue, factor, enemy.CharacterData.DefenceValue));
        }
    }

    private void Die()
    {
        State = CharacterState.DEAD;
        Blood = 0;
        target = null;
        charging = false;
        animationBridge.Play("DEAD", false);
        if (ParticleManager.Instance != null)
        {
            ParticleManager.Instance.PlayEffect(ParticleType.BeAttack_Dead_Physical, transform.position, Quaternion.identity);
        }
        XJEventManager.Instance.PostNotification(XJEventType.CHARACTER_DEAD, this, EventArgs.Empty);
        Invoke("HideBody", CORPSE_TIME);
    }

    private void HideBody()
    {
        gameObject.SetActive(false);
    }

    private List<Character> Enemies()
    {
        var loader = CharacterLoader.Instance;
        if (loader == null)
        {
            return new List<Character>();
        }
        return CharacterType == CharacterType.Player ? loader.OpponentTeamList : loader.PlayerTeamList;
    }

    private Character NearestEnemy()
    {
        Character nearest = null;
        float best = float.MaxValue;
        foreach (var enemy in Enemies())
        {
            float d = Mathf.Abs(enemy.transform.position.x - transform.position.x);
            if (enemy.State != CharacterState.DEAD && d < best)
            {
                best = d;
                nearest = enemy;
            }
        }
        return nearest;
    }

    private void OnMouseDown()
    {
        // A screen over the recruit view blocks taps on the scene, as the UI's raycast does in Unity.
        var recruitView = RecruitingManagerView.Instance;
        if (MouseDownEvent != null && !(recruitView != null && recruitView.isCloseRayCast))
        {
            MouseDownEvent(this);
        }
    }
}

/// <summary>A boss's energy attack is coming: the move that dodges it and the warning time.</summary>
public class AvoidAttackStartEventArgs : EventArgs
{
    public AttackAvoidType avoidType;
    public float time;
}
