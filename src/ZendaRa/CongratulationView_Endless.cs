using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The endless round's result: lists what FightView pushes, credits the exp (to the team's
    /// heroes) and the gold it shows, and on continue starts the next day
    /// (XJEventType.FIGHT_RESULT_NEVER_END).
    /// </summary>
    public class CongratulationView_Endless : CongratulationView
    {
        public static new CongratulationView_Endless Instance;

        protected override void Awake()
        {
            Instance = this;
        }

        protected override void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <param name="itemType">(int)ItemType: EXP and GOLD are credited, HEAL_SCORE is shown only.</param>
        public new void PushItem(string name, Sprite icon, int itemType, int count, bool showCount, Sprite extra = null)
        {
            if (itemType == (int)ItemType.EXP)
            {
                foreach (Character character in CharacterLoader.Instance.PlayerTeamList)
                {
                    character.CharacterData.Exp += count;
                }
            }
            else if (itemType == (int)ItemType.GOLD)
            {
                StrategyGameData.Instance.profile.Gold += count;
            }
            AddRow(name, icon, null, showCount ? "x" + count : string.Empty, extra);
        }

        protected override string CloseButtonPath
        {
            get { return "continue"; }
        }

        protected override void Close()
        {
            ContextManager.Instance.Pop();
            XJEventManager.Instance.PostNotification(XJEventType.FIGHT_RESULT_NEVER_END, this, System.EventArgs.Empty);
        }
    }
}
