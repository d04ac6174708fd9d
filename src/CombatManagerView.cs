/*
 * Lets the player choose a hero team and shows the enemy lineup from the stage config for the
 * current game mode. On enter or resume, employedHeroList is rebuilt in array order from the
 * heroes marked Employ. Refresh then marks the saved team's heroes as selected, rebuilds the enemy
 * cards and reapplies the current sort. Each selected slot in
 * InventoryManager.Instance.selectedItemArray stores a position in employedHeroList, so every
 * reorder of that list must be followed by CombatIdRecode's remap. Pause, exit and the start
 * button write the team back to the profile as hero ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class CombatManagerView : BaseView
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no view is alive.
	/// </summary>
	public static CombatManagerView Instance;

	private Button returnButton;

	private Button startButton;

	private Button qualityButton;

	private Button attackButton;

	private Button hpButton;

	private Transform parentTransform;

	private GameObject prefab;

	private GameObject enemyCard;

	private GridLayoutGroup contentGrid;

	private Transform vsScaleTransform;

	private Transform bagpackScaleTransform;

	private LoopVerticalScrollRect loopVerticalScrollRect;

	private InventoryManager inventoryManager;

	[HideInInspector]
	public List<CharacterData> employedHeroList;

	[HideInInspector]
	public bool isSort;

	[HideInInspector]
	public int[] currentPlayerTeam;

	private InventoryPickupItem[] selectedItemArray;

	private sortType stype;

	private Transform playerItem0;

	private Transform playerItem1;

	private Transform playerItem2;

	private Transform playerItem3;

	private GridLayoutGroup glGroup;

	private List<GameObject> enemyList;

	private CharacterData[] characterDataArray;

	private Text missDayText;

	private Text modeText;

	private string fontPath = "Font/C64";

	/// <summary>
	/// Sort last applied by CombatIdRecode: 1 quality, 2 attack, 3 hp, 0 before any sort; a sort
	/// button does nothing while its own state is set.
	/// </summary>
	private int sortState;

	/// <summary>
	/// Stage index for FOR_GOLD; if the difficulty matches none of the three cases, it keeps its
	/// previous value.
	/// </summary>
	private int gold_wave;

	private GameObject dayObj;

	private void Awake()
	{
		CombatManagerView.Instance = this;
	}

	private void OnDestroy()
	{
		CombatManagerView.Instance = null;
	}

	public override void InitOnce()
	{
		// Children are found by fixed hierarchy paths, so renaming or moving one in the prefab
		// makes Find return null and the GetComponent call throw.
		base.InitOnce();
		this.returnButton = base.transform.Find("return").GetComponent<Button>();
		this.startButton = base.transform.Find("bg_down/start").GetComponent<Button>();
		this.qualityButton = base.transform.Find("bg_down/quality").GetComponent<Button>();
		this.attackButton = base.transform.Find("bg_down/attack").GetComponent<Button>();
		this.hpButton = base.transform.Find("bg_down/health").GetComponent<Button>();
		this.loopVerticalScrollRect = base.transform.Find("bg_down/hadhero/scrollrect").GetComponent<LoopVerticalScrollRect>();
		this.inventoryManager = base.transform.Find("bg_down/hadhero").GetComponent<InventoryManager>();
		this.parentTransform = base.transform.Find("bg_up/enemy_bg/grid").transform;
		this.contentGrid = base.transform.Find("bg_down/hadhero/scrollrect/content").GetComponent<GridLayoutGroup>();
		this.vsScaleTransform = base.transform.Find("bg_up").transform;
		this.bagpackScaleTransform = base.transform.Find("bg_down").transform;
		this.playerItem0 = base.transform.Find("bg_up/player_bg/CombatEmptyItem0").transform;
		this.playerItem1 = base.transform.Find("bg_up/player_bg/CombatEmptyItem1").transform;
		this.playerItem2 = base.transform.Find("bg_up/player_bg/CombatEmptyItem2").transform;
		this.playerItem3 = base.transform.Find("bg_up/player_bg/CombatEmptyItem3").transform;
		this.glGroup = base.transform.Find("bg_up/enemy_bg/grid").GetComponent<GridLayoutGroup>();
		this.missDayText = base.transform.Find("title_bg/Text").GetComponent<Text>();
		this.modeText = base.transform.Find("title_bg/title").GetComponent<Text>();
		this.dayObj = base.transform.Find("title_bg/Text1").gameObject;
		this.startButton.onClick.AddListener(delegate
		{
			AudioManager.Instance.PlayTone(ToneType.UI_Click);
			// CreateHeroTeam saves the team and returns the filled slot count; with no hero
			// selected, every highlight frame is shown with a tip instead of loading the fight.
			int teamSize = this.CreateHeroTeam();
			if (teamSize <= 0)
			{
				for (int i = 0; i < InventoryManager.Instance.highLightFrameArray.Length; i++)
				{
					InventoryManager.Instance.highLightFrameArray[i].gameObject.SetActive(true);
				}
				Singleton<ContextManager>.Instance.Push(new TipsPopupContext("354", null));
			}
			else
			{
				SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
			}
		});
		this.qualityButton.onClick.AddListener(delegate
		{
			AudioManager.Instance.PlayTone(ToneType.UI_Click);
			if (this.sortState != 1)
			{
				this.stype = sortType.quality;
				this.CombatIdRecode();
			}
		});
		this.attackButton.onClick.AddListener(delegate
		{
			AudioManager.Instance.PlayTone(ToneType.UI_Click);
			if (this.sortState != 2)
			{
				this.stype = sortType.attack;
				this.CombatIdRecode();
			}
		});
		this.hpButton.onClick.AddListener(delegate
		{
			AudioManager.Instance.PlayTone(ToneType.UI_Click);
			if (this.sortState != 3)
			{
				this.stype = sortType.hp;
				this.CombatIdRecode();
			}
		});
		this.returnButton.onClick.AddListener(delegate
		{
			AudioManager.Instance.PlayTone(ToneType.UI_Click);
			Singleton<ContextManager>.Instance.Pop();
		});
		// Below an aspect of 1.46, both halves shrink to 0.8, the four player slots and the enemy
		// grid move, and the hero grid uses 4 columns instead of 5.
		if (Utility.DeviceAspect < 1.46f)
		{
			this.playerItem0.localPosition = new Vector3(-270f, this.playerItem0.localPosition.y, 0f);
			this.playerItem1.localPosition = new Vector3(-132f, this.playerItem1.localPosition.y, 0f);
			this.playerItem2.localPosition = new Vector3(7f, this.playerItem2.localPosition.y, 0f);
			this.playerItem3.localPosition = new Vector3(147f, this.playerItem3.localPosition.y, 0f);
			this.vsScaleTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			this.bagpackScaleTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			this.glGroup.transform.localPosition = new Vector3(85f, this.glGroup.transform.localPosition.y, 0f);
			this.glGroup.spacing = new Vector2(40f, 0f);
			this.contentGrid.constraintCount = 4;
		}
		else
		{
			this.vsScaleTransform.localScale = Vector3.one;
			this.bagpackScaleTransform.localScale = Vector3.one;
			this.contentGrid.constraintCount = 5;
		}
		this.enemyList = new List<GameObject>();
		this.employedHeroList = new List<CharacterData>();
		// Holds the same array object as StrategyGameData, so OnEnter and OnResume see the current
		// Employ flags.
		this.characterDataArray = StrategyGameData.Instance.characterDataArray;
		this.inventoryManager.Init();
		this.selectedItemArray = InventoryManager.Instance.selectedItemArray;
	}

	/// <summary>
	/// The rebuild is in array order and undoes any earlier sort; Refresh reapplies it through
	/// CombatIdRecode.
	/// </summary>
	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		this.employedHeroList.Clear();
		for (int i = 0; i < this.characterDataArray.Length; i++)
		{
			if (this.characterDataArray[i].Employ)
			{
				this.employedHeroList.Add(this.characterDataArray[i]);
			}
		}
		this.Refresh();
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		// The selection is saved before the view object is destroyed.
		this.CreateHeroTeam();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void OnPause(BaseContext context)
	{
		base.OnPause(context);
		// The selection is saved to the profile while another context covers this view.
		this.CreateHeroTeam();
	}

	public override void OnResume(BaseContext context)
	{
		// Rebuilt here as well, so heroes hired or dismissed while paused appear when the view
		// returns.
		base.OnResume(context);
		this.employedHeroList.Clear();
		for (int i = 0; i < this.characterDataArray.Length; i++)
		{
			if (this.characterDataArray[i].Employ)
			{
				this.employedHeroList.Add(this.characterDataArray[i]);
			}
		}
		this.Refresh();
	}

	private void CreateEnemy()
	{
		// Each mode picks the stage index passed to CreateDefaultEnemy; the day label is shown
		// only for MAIN_MISSION, and the title font is loaded only for Chinese.
		switch (StrategyGameData.Instance.missionConfig.currentGameMode)
		{
		case GameMode.MAIN_MISSION:
		{
			this.fontPath = "Font/C64";
			int missionDay = StrategyGameData.Instance.profile.MissionDay;
			this.missDayText.gameObject.SetActive(true);
			this.dayObj.SetActive(true);
			this.missDayText.text = string.Concat(missionDay);
			this.modeText.text = LTLocalization.GetText("88");
			if (LTLocalization.LanguageType == LanguageType.Chinese)
			{
				this.modeText.font = Resources.Load<Font>(this.fontPath);
			}
			this.CreateDefaultEnemy(missionDay);
			break;
		}
		case GameMode.NEVER_END:
		{
			// The TOP endless type uses the reward day; any other endless type uses the current
			// endless day.
			int endlessModeDay = StrategyGameData.Instance.missionConfig.curNeverModeType == NEVERMODETYPE.TOP ? StrategyGameData.Instance.missionConfig.EndlessModeRewardToDay : StrategyGameData.Instance.missionConfig.EndlessModeDay;
			this.modeText.text = LTLocalization.GetText("32");
			this.missDayText.gameObject.SetActive(false);
			this.dayObj.SetActive(false);
			if (LTLocalization.LanguageType == LanguageType.Chinese)
			{
				this.modeText.font = Resources.Load<Font>(this.fontPath);
			}
			this.CreateDefaultEnemy(endlessModeDay);
			break;
		}
		case GameMode.FOR_GOLD:
			switch (StrategyGameData.Instance.missionConfig.difficulty)
			{
			case BountyDifficulty.EASY:
				this.gold_wave = StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Easy;
				break;
			case BountyDifficulty.NORMAL:
				this.gold_wave = StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Normal;
				break;
			case BountyDifficulty.HARD:
				this.gold_wave = StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Hard;
				break;
			}
			this.CreateDefaultEnemy(this.gold_wave);
			this.modeText.text = LTLocalization.GetText("31");
			this.missDayText.gameObject.SetActive(false);
			this.dayObj.SetActive(false);
			if (LTLocalization.LanguageType == LanguageType.Chinese)
			{
				this.modeText.font = Resources.Load<Font>(this.fontPath);
			}
			break;
		}
	}

	/// <summary>
	/// index selects one day of opponentConfigArray, and a value outside its range throws. One card
	/// is built per team batch, showing the batch's first opponent's avatar and Skill0 icon. If no
	/// opponent matches that id, the card keeps the prefab's sprites.
	/// </summary>
	private void CreateDefaultEnemy(int index)
	{
		int id = 0;
		int skillId = 0;
		string avatarPath = string.Empty;
		string skillIconPath = string.Empty;
		CharacterData[] opponentDataArray = StrategyGameData.Instance.opponentDataArray;
		Skill[] skillArray = StrategyGameData.Instance.skillArray;
		OpponentTeamConfigOneDay opponentTeamConfigOneDay = StrategyGameData.Instance.stageConfig.opponentConfigArray[index];
		// The prefab is loaded again on every call.
		this.prefab = (Resources.Load("View/HomeScene/CombatEnemy") as GameObject);
		for (int i = 0; i < opponentTeamConfigOneDay.teamArray.Length; i++)
		{
			this.enemyCard = UnityEngine.Object.Instantiate(this.prefab);
			this.enemyCard.transform.SetParent(this.parentTransform);
			this.enemyCard.transform.localPosition = Vector3.zero;
			this.enemyCard.transform.localScale = Vector3.one;
			this.enemyList.Add(this.enemyCard);
			// Only the first member of each batch is shown on the card.
			id = opponentTeamConfigOneDay.teamArray[i].oneBatchTeam[0];
			for (int j = 0; j < opponentDataArray.Length; j++)
			{
				if (id == opponentDataArray[j].id)
				{
					skillId = opponentDataArray[j].Skill0;
					avatarPath = opponentDataArray[j].profileSpritePath;
					// The loop has no break, so if several skills share an id the last one wins.
					// If none matches, skillIconPath keeps its earlier value, and can carry over from
					// the previous enemy.
					for (int k = 0; k < skillArray.Length; k++)
					{
						if (skillId == skillArray[k].skillId)
						{
							skillIconPath = skillArray[k].resourcePath;
						}
					}
					Image avatarImage = this.enemyCard.transform.Find("Avatar").GetComponent<Image>();
					Image skillIconImage = this.enemyCard.transform.Find("skillicon").GetComponent<Image>();
					avatarImage.sprite = Resources.Load<Sprite>(avatarPath);
					skillIconImage.sprite = Resources.Load<Sprite>(skillIconPath);
					avatarImage.SetNativeSize();
					skillIconImage.SetNativeSize();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Captures the hero id in each selected slot, sorts the list, then points each slot at its
	/// hero's new position. Example: list [id5, id9] with slot 0 at position 1 stores 9; after the
	/// sort gives [id9, id5], id 9 is at 0, so slot 0 is re-inited with 0 and SelectedItemIDSet
	/// becomes {0}.
	/// </summary>
	private void CombatIdRecode()
	{
		this.selectedItemArray = InventoryManager.Instance.selectedItemArray;
		int[] selectedHeroIds = new int[this.selectedItemArray.Length];
		for (int i = 0; i < selectedHeroIds.Length; i++)
		{
			selectedHeroIds[i] = -1;
		}
		for (int j = 0; j < this.selectedItemArray.Length; j++)
		{
			if (this.selectedItemArray[j] != null)
			{
				int index = this.selectedItemArray[j].Index;
				selectedHeroIds[j] = this.employedHeroList[index].id;
			}
		}
		switch (this.stype)
		{
		case sortType.quality:
			// Comparing y to x gives descending order; List.Sort is unstable, so heroes with equal
			// values may swap places between sorts.
			this.employedHeroList.Sort((CharacterData x, CharacterData y) => y.heroLevel.CompareTo(x.heroLevel));
			this.sortState = 1;
			break;
		case sortType.attack:
			this.employedHeroList.Sort((CharacterData x, CharacterData y) => y.AttackValue.CompareTo(x.AttackValue));
			this.sortState = 2;
			break;
		case sortType.hp:
			this.employedHeroList.Sort((CharacterData x, CharacterData y) => y.MaxBlood.CompareTo(x.MaxBlood));
			this.sortState = 3;
			break;
		}
		// The set holds list positions, which the sort has made stale, so it is rebuilt from the
		// new positions.
		this.inventoryManager.SelectedItemIDSet.Clear();
		for (int k = 0; k < selectedHeroIds.Length; k++)
		{
			for (int l = 0; l < this.employedHeroList.Count; l++)
			{
				if (selectedHeroIds[k] == this.employedHeroList[l].id)
				{
					// Only runs when selectedHeroIds[k] is a hero id, so slot k was filled and
					// selectedItemArray[k] is set.
					this.selectedItemArray[k].Init(l);
					this.selectedItemArray[k].ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
					this.selectedItemArray[k].IndexAtTargetGroup = k;
					this.inventoryManager.SelectedItemIDSet.Add(l);
				}
			}
		}
		// Redraws the visible cells so they show the new order and selection marks.
		this.loopVerticalScrollRect.RefreshCells();
	}

	/// <summary>
	/// The order of steps matters: the saved team is mapped to positions in the current list before
	/// CombatIdRecode sorts it and remaps those positions.
	/// </summary>
	private void Refresh()
	{
		this.inventoryManager.Clear();
		for (int i = 0; i < InventoryManager.Instance.highLightFrameArray.Length; i++)
		{
			InventoryManager.Instance.highLightFrameArray[i].gameObject.SetActive(false);
		}
		this.currentPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
		int[] teamPositions = new int[this.currentPlayerTeam.Length];
		for (int j = 0; j < teamPositions.Length; j++)
		{
			teamPositions[j] = -1;
		}
		for (int k = 0; k < this.employedHeroList.Count; k++)
		{
			for (int l = 0; l < this.currentPlayerTeam.Length; l++)
			{
				if (this.employedHeroList[k].id == this.currentPlayerTeam[l])
				{
					// teamPositions maps team slot to list position; a hero not employed leaves -1.
					// Example: team {7,-1,3,-1} with heroes [3,7] gives {1,-1,0,-1}.
					teamPositions[l] = k;
				}
			}
		}
		// These positions are in unsorted array order, because OnEnter and OnResume rebuild the
		// list before calling Refresh.
		this.inventoryManager.InitStartSelectItem(teamPositions);
		for (int m = 0; m < this.enemyList.Count; m++)
		{
			UnityEngine.Object.Destroy(this.enemyList[m]);
		}
		this.CreateEnemy();
		// The count is set before CombatIdRecode calls RefreshCells, so the scroll shows one cell
		// per employed hero.
		this.loopVerticalScrollRect.totalCount = this.employedHeroList.Count;
		this.CombatIdRecode();
	}

	/// <summary>
	/// Turns the slot selections into hero ids, with -1 for an empty slot, stores them as the
	/// profile team and returns the count. Example: slots [Index 2, empty, empty, Index 0] over
	/// list ids [4, 8, 6] give {6, -1, -1, 4} and return 2.
	/// </summary>
	private int CreateHeroTeam()
	{
		int filledSlots = 0;
		int[] team = new int[this.selectedItemArray.Length];
		for (int i = 0; i < team.Length; i++)
		{
			team[i] = -1;
		}
		for (int j = 0; j < this.selectedItemArray.Length; j++)
		{
			if (this.selectedItemArray[j] != null)
			{
				int index = this.selectedItemArray[j].Index;
				team[j] = this.employedHeroList[index].id;
				filledSlots++;
			}
		}
		StrategyGameData.Instance.profile.CurrentPlayerTeam = team;
		return filledSlots;
	}
}
