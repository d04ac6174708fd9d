using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the fight's teams from character ids and keeps them: the heroes stand in a row left of x,
/// each wave of opponents in a row starting OPPONENT_OFFSET right of x. Added by FightSceneManager.
/// </summary>
public class CharacterLoader : MonoBehaviour
{
    private const float SPACING = 1.2f;
    private const float OPPONENT_OFFSET = 5f;

    public static CharacterLoader Instance;

    private readonly List<Character> playerTeamList = new List<Character>();
    private readonly List<Character> opponentTeamList = new List<Character>();

    public List<Character> PlayerTeamList
    {
        get { return playerTeamList; }
    }

    public List<Character> OpponentTeamList
    {
        get { return opponentTeamList; }
    }

    /// <summary>Living heroes.</summary>
    public int ActivePlayer { get; private set; }

    /// <summary>Living opponents of the current wave.</summary>
    public int ActiveOpponent { get; private set; }

    public void Init()
    {
        Instance = this;
        playerTeamList.Clear();
        opponentTeamList.Clear();
        Recount();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>Spawns one character per id (-1 = empty slot); the first opponent with bossId is the boss.</summary>
    public void GenerateOneTeam(int[] ids, float x, CharacterType type, int bossId)
    {
        bool isPlayer = type == CharacterType.Player;
        var team = isPlayer ? playerTeamList : opponentTeamList;
        int n = 0;
        foreach (int id in ids)
        {
            if (id < 0)
            {
                continue;
            }
            var prefab = Resources.Load(Character.FindData(type, id).resourcePath) as GameObject;
            GameObject characterObject = Instantiate(prefab);
            characterObject.transform.position = new Vector3(isPlayer ? x - n * SPACING : x + OPPONENT_OFFSET + n * SPACING, 0, 0);
            Character character = characterObject.GetComponent<Character>();
            character.Initialize(type, id, CharacterMode.FIGHT);
            if (!isPlayer && id == bossId)
            {
                character.IsBoss = true;
                bossId = -1;
            }
            team.Add(character);
            n++;
        }
        Recount();
    }

    public void OnCharacterDead(Character character)
    {
        Recount();
    }

    /// <summary>Releases (true) or freezes (false) every character on the field.</summary>
    public void AnimationOpenAndStop(bool open)
    {
        foreach (var character in playerTeamList)
        {
            character.SetFrozen(!open);
        }
        foreach (var character in opponentTeamList)
        {
            character.SetFrozen(!open);
        }
    }

    private void Recount()
    {
        ActivePlayer = playerTeamList.FindAll(c => c.State != CharacterState.DEAD).Count;
        ActiveOpponent = opponentTeamList.FindAll(c => c.State != CharacterState.DEAD).Count;
    }
}
