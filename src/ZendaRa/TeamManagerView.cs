/*
 * Team screen that shows all heroes in one looping vertical list. GetHero splits
 * StrategyGameData's characterDataArray into employed and non-employed lists. Rows are laid out
 * as: employed heroes, empty slots up to HeroCount, the plus row at index HeroCount, the lock row
 * after it, then non-employed heroes. Cells query that layout through the static Instance using
 * GetCharacterByIndex and the isPlusBox, isLockBox and isEmptyBox checks. Sorting reorders only
 * the employed list, and sortState remembers the choice so OnResume can apply it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
namespace ZendaRa
{
    /// <summary>
    /// Context that opens the UI type registered as teammanagerview.
    /// </summary>
    public class TeamManagerViewContext : BaseContext
    {
        public TeamManagerViewContext() : base(Singleton<UIManager>.Instance.GetUIType("teammanagerview"))
        {
           
        }
    }

    public class TeamManagerView : BaseView
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. List cells read rows through it.
        /// </summary>
        public static TeamManagerView Instance;
        private Button returnButton;
        private Button recruitingButton;
        private Button combatButton;
        private Text numbersText;
        private Button quality;
        private Button attack;
        private Button health;
        private Transform BG;
        private Transform BG_up;
        private LoopVerticalScrollRect loopVerticalScrollRect;
        private int bagPackCount;
        private int adsCount;
        private HeroSlotUnlockObject[] slotArray;
        private List<CharacterData> characterDataListUnLock;
        private List<CharacterData> characterDataListLock;
        /// <summary>
        /// 0 means no sort yet, 1 is quality, 2 attack, 3 health. Clicking the sort already active
        /// does nothing.
        /// </summary>
        private int sortState;
        void Awake()
        {
            Instance = this;
            BG = transform.Find("BG");
            returnButton = BG.Find("return").GetComponent<Button>();
            recruitingButton = BG.Find("recuiting").GetComponent<Button>();
            combatButton = BG.Find("combat").GetComponent<Button>();
            numbersText = BG.Find("Text").GetComponent<Text>();
            quality = BG.Find("quality").GetComponent<Button>();
            attack = BG.Find("attack").GetComponent<Button>();
            health = BG.Find("health").GetComponent<Button>();
            BG_up = BG.Find("bg_up");
            loopVerticalScrollRect = BG.Find("bg_up/scrollrect").GetComponent<LoopVerticalScrollRect>();
            characterDataListUnLock = new List<CharacterData>();
            characterDataListLock = new List<CharacterData>();
            bagPackCount = StrategyGameData.Instance.profile.HeroCount;
            slotArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;
            GetHero();
            // The two extra rows are the plus and lock rows. Example: HeroCount 4 and 3
            // non-employed heroes give 9 rows: 0 to 3 employed or empty, 4 plus, 5 lock, 6 to 8
            // non-employed.
            loopVerticalScrollRect.totalCount = bagPackCount + characterDataListLock.Count + 2;

           

            // The panel adapts to screen aspect. At 1.78 the scale is 1, height 520 and x 0. At
            // 1.33 (0.45 lower) the scale is 0.75, height 710 and x -20.
            float scale = 1 - 0.25f * (1.78f - Utility.DeviceAspect) / 0.45f;
            BG_up.localScale = new Vector3(scale, scale, 1);
           
            float height = 520 - (-190) * (1.78f - Utility.DeviceAspect) / 0.45f;
            BG_up.GetComponent<RectTransform>().sizeDelta = new Vector2(1166, height);

            float posX = -20f * (1.78f - Utility.DeviceAspect) / 0.45f;
            // This sets position in world space, not local.
            BG_up.position = new Vector2(posX, BG_up.position.y);

        }


        void OnDestroy()
        {
            Instance = null;
        }
        private void Update()
        {
          
        }

        // Use this for initialization
        void Start()
        {
            recruitingButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                HomeSceneManager.Instance.BuildTilesTransition();
                HomeSceneManager.Instance.EnterJailView();
                Singleton<ContextManager>.Instance.Push(new RecruitingManagerViewContext());
            });

            returnButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();
            });

            combatButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new CombatManagerViewContext());
            });

            quality.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Re-sorting is skipped when this order is already active.
                if(sortState != 1)
                SortByQuality();
            });

            attack.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                if (sortState != 2)
                    SortByAttack();
            });

            health.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                if (sortState != 3)
                   SortByHealth();
            });
        }
        /// <summary>
        /// Reloads HeroCount, the slot config and both lists, then resets the row count and the
        /// "employed/HeroCount" text and redraws the visible cells. GetHero restores array order,
        /// and this method does not reapply sortState.
        /// </summary>
        public void Refresh()
        {
            bagPackCount = StrategyGameData.Instance.profile.HeroCount;
            slotArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;
            GetHero();
            loopVerticalScrollRect.totalCount = bagPackCount + characterDataListLock.Count + 2;
            numbersText.text = (characterDataListUnLock.Count) + "/" + bagPackCount;
            adsCount = StrategyGameData.Instance.profile.AdsCount;
            loopVerticalScrollRect.RefreshCells();
        }


        private void SortByQuality()
        {
                 
            // Sorts in descending order, highest heroLevel first. List.Sort is not stable, so
            // heroes with equal values can swap places.
            characterDataListUnLock.Sort(delegate (CharacterData x, CharacterData y)
            {
               return y.heroLevel.CompareTo(x.heroLevel);
            });
            loopVerticalScrollRect.RefreshCells();
            sortState = 1;
        }

        private void SortByAttack()
        {

            characterDataListUnLock.Sort(delegate (CharacterData x, CharacterData y)
            {
                // Descending by AttackValue.
                return y.AttackValue.CompareTo( x.AttackValue);
            });
            loopVerticalScrollRect.RefreshCells();
            sortState = 2;
        }

        private void SortByHealth()
        {

            characterDataListUnLock.Sort(delegate (CharacterData x, CharacterData y)
            {
                // Descending by MaxBlood.
                return y.MaxBlood.CompareTo(x.MaxBlood);
            });
            loopVerticalScrollRect.RefreshCells();
            sortState = 3;

        }
        public override void OnEnter(BaseContext context) 
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // Refresh runs on every entry so counts and cells match the current profile.
            Refresh();
        }
        public override void OnExit(BaseContext context) 
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }
        public override void OnPause(BaseContext context) 
        {
            base.OnPause(context);
            gameObject.SetActive(false);
        }
        public override void OnResume(BaseContext context) 
        {
            base.OnResume(context);
            gameObject.SetActive(true);
            bagPackCount = StrategyGameData.Instance.profile.HeroCount;
            slotArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;
            GetHero();
            // Refresh rebuilds the lists in array order, so the remembered sort is applied again
            // after it.
            Refresh();
            if (sortState == 1)
            {
                SortByQuality();
            }
            if (sortState == 2)
            {
                SortByAttack();
            }
            if (sortState == 3)
            {
                SortByHealth();
            }

        }


        /// <summary>
        /// Clears and refills both lists on each call, so repeated calls never duplicate heroes.
        /// </summary>
        void GetHero()
        {
            characterDataListUnLock.Clear();
            characterDataListLock.Clear();
            CharacterData[] characterDataArray = StrategyGameData.Instance.characterDataArray;
                foreach (var item in characterDataArray)
                {
                    if (item.Employ)
                    {
                        characterDataListUnLock.Add(item);
                    }
                    else
                    {
                        characterDataListLock.Add(item);
                    }
                }

        }

        /// <summary>
        /// Maps a row to a hero. Rows below the employed count return employed heroes. Rows up to
        /// bagPackCount + 1 (empty, plus and lock) return null. Later rows index the non-employed
        /// list at index - bagPackCount - 2; for example, with HeroCount 4, row 7 gives
        /// non-employed entry 1.
        /// </summary>
        public CharacterData GetCharacterByIndex(int index)
        {
            if (index < characterDataListUnLock.Count)
            {
                return characterDataListUnLock[index];
            }
            else if(index < bagPackCount + 2)
            {
                return null;
            }
            else 
            {
                return characterDataListLock[index - bagPackCount - 2];
            }
          
        }
        public HeroSlotUnlockObject GetSlotObjectByIndex(int index)
        {
            // There is no bounds check; index must be within slotArray.
            return slotArray[index];
        }

      
        /// <summary>
        /// The plus row exists only while HeroCount is below the number of slot configs, and only
        /// at row HeroCount. Example: 5 slots and HeroCount 4 put it at row 4.
        /// </summary>
        public bool isPlusBox(int index)
        {
            if (bagPackCount >= slotArray.Length)
            {
                return false;
            }

            if (index == bagPackCount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The lock row sits at bagPackCount + 1. When HeroCount equals the slot count, row
        /// bagPackCount also shows as locked, since no plus row is left.
        /// </summary>
        public bool isLockBox(int index)
        {
            if(index == bagPackCount + 1)
            {
                return true;
            }
            else if (index == bagPackCount && bagPackCount == slotArray.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rows from the employed count up to HeroCount - 1 are empty slots. Example: 2 employed
        /// heroes and HeroCount 4 make rows 2 and 3 empty.
        /// </summary>
        public bool isEmptyBox(int index)
        {
            if (index >= characterDataListUnLock.Count && index < bagPackCount)
            {
                return true;
            }

            return false;
        }
    }
}
