/*
 * Drives the lineup and a fight through text commands sent to a Harness, and checks the results in
 * the game's singletons. Each test builds its own Harness in a using block, opens the lineup from
 * the home menu, and names objects by their paths under Canvas, which the Combat, Roster and Slot
 * helpers build. The fight tests enter FightScene through the lineup's start button and register
 * event-bus listeners after that. They then advance time with wait commands while reading
 * CharacterLoader and StrategyGameData. The damage rule is checked directly on Character.Damage
 * before any boot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// The lineup's slots, a main-mission fight through the program's own start, and the battle rules
    /// (damage, death and its event, the next wave).
    /// </summary>
    public class BattleTests
    {
        private const string Combat = "Canvas/CombatManagerView";
        private const string Roster = Combat + "/bg_down/hadhero/scrollrect/content/PickupItem(Clone)";

        /// <summary>
        /// Frames are numbered from 0 in the path, so Slot(1) is the card in the second frame.
        /// </summary>
        private static string Slot(int i) => $"{Combat}/bg_up/player_bg/CombatEmptyItem{i}/PickupItem(Clone)";

        /// <summary>The roster card of hero id (cards follow CombatManagerView.employedHeroList).</summary>
        private static string Card(int id)
        {
            // The first card has no suffix and later ones end in "#position": a hero at index 2
            // gives a path ending in "PickupItem(Clone)#2". An id that is not in the list gives -1
            // and so "#-1".
            int position = CombatManagerView.Instance.employedHeroList.FindIndex(d => d.id == id);
            return position == 0 ? Roster : Roster + "#" + position;
        }

        private static void OpenLineup(Harness game)
        {
            game.Home("click Canvas/HomeSceneMainMenuView/arena");
        }

        [Fact]
        public void ACardGoesToTheFirstFreeSlotASlotCardLeavesAndAFullTeamTakesNoMore()
        {
            using var game = new Harness();
            // Ids 2 to 4 are hired before the lineup opens, so that their cards are in the roster.
            for (int id = 2; id <= 4; id++)
            {
                StrategyGameData.Instance.characterDataArray[id].Employ = true;
            }
            OpenLineup(game);
            Assert.Contains($"[{Slot(1)}]", game.Send("show"));

            // Trace: the card in frame 0 leaves and frame 1 keeps hero 1. Card 3 fills frame 0,
            // card 2 fills frame 2 and card 0 fills frame 3, which is the 3, 1, 2, 0 checked at
            // the end. With no frame free, card 4 joins none.
            game.Send($"click {Slot(0)}");
            game.Send($"click {Card(3)}");
            game.Send($"click {Card(2)}");
            game.Send($"click {Card(0)}");
            game.Send($"click {Card(4)}");

            // The character info screen is up at this point and is closed before the lineup's
            // return button is clicked.
            Assert.Contains("[Canvas/CharacterInfoView/Quit]", game.Send("show"));
            game.Send("click Canvas/CharacterInfoView/Quit");
            // CurrentPlayerTeam is checked only after leaving the lineup by return.
            game.Send($"click {Combat}/return");
            Assert.Equal(new[] { 3, 1, 2, 0 }, StrategyGameData.Instance.profile.CurrentPlayerTeam);
        }

        [Fact]
        public void AMainMissionFightEndsByItselfAndAdvancesTheDay()
        {
            using var game = new Harness();
            OpenLineup(game);
            game.Send($"click {Combat}/bg_down/start");
            Assert.Equal("FightScene", EngineLoop.ActiveScene);
            var results = new List<XJEventType>();
            // Both outcomes are recorded, so a loss shows up as a wrong list rather than as a
            // timeout.
            XJEventManager.Instance.AddListener(XJEventType.GAME_END_WIN, (s, e) => results.Add(XJEventType.GAME_END_WIN));
            XJEventManager.Instance.AddListener(XJEventType.GAME_END_FAIL, (s, e) => results.Add(XJEventType.GAME_END_FAIL));

            // Waits in one-second steps, at most 180, and stops at the first result; if none
            // comes, the list stays empty and the next assertion fails.
            for (int second = 0; second < 180 && results.Count == 0; second++)
            {
                game.Send("wait 1");
            }

            Assert.Equal(new[] { XJEventType.GAME_END_WIN }, results);
            // The win moves the mission day to 1.
            Assert.Equal(1, StrategyGameData.Instance.profile.MissionDay);
            Assert.All(StrategyGameData.Instance.statisticalDataConfig.statisticalData, d => Assert.True(d.totalOutput > 0));
            game.Send("wait 5");
            game.Send("click Canvas/WinView/Quit");
            game.Send("wait 2");
            Assert.Equal("HomeScene", EngineLoop.ActiveScene);
        }

        [Fact]
        public void StrikesCostAttackLessDefenceDeathPostsTheEventAndTheNextWaveComes()
        {
            // The expected values fit first × second − third with a floor of 1: 21×1−2 = 19,
            // 21×3−2 = 61, and 3×1−9 = −6 gives 1.
            Assert.Equal(19f, Character.Damage(21, 1, 2));
            Assert.Equal(61f, Character.Damage(21, 3, 2));
            Assert.Equal(1f, Character.Damage(3, 1, 9));

            using var game = new Harness();
            OpenLineup(game);
            game.Send($"click {Combat}/bg_down/start");
            game.Send("wait 5.5");
            var loader = CharacterLoader.Instance;
            Character hero = loader.PlayerTeamList[0];
            var dead = new List<object>();
            XJEventManager.Instance.AddListener(XJEventType.CHARACTER_DEAD, (s, e) => dead.Add(s));

            Character first = loader.OpponentTeamList[0];
            float blood = first.Blood;
            first.TakeDamage(hero, 10);
            Assert.Equal(blood - 10, first.Blood);
            // A copy is walked so the loop stays valid if a death changes OpponentTeamList; each
            // enemy takes exactly its remaining Blood.
            foreach (Character enemy in loader.OpponentTeamList.ToArray())
            {
                enemy.TakeDamage(hero, enemy.Blood);
            }

            // There is one CHARACTER_DEAD per opponent, in list order, each with the dying
            // character as sender.
            Assert.Equal(loader.OpponentTeamList.ToArray(), dead.ToArray());
            Assert.All(loader.OpponentTeamList, c => Assert.Equal(CharacterState.DEAD, c.State));
            Assert.Equal(0, loader.ActiveOpponent);
            game.Send("wait 1");
            Assert.Equal(CharacterState.SPECIAL, hero.State);
            game.Send("wait 5");
            // The next wave is the second team of day 0 in the stage table; the active count must
            // equal its number of ids.
            int[] wave2 = StrategyGameData.Instance.stageConfig.opponentConfigArray[0].teamArray[1].oneBatchTeam;
            Assert.Equal(wave2.Length, loader.ActiveOpponent);
            // The new wave stands to the right of the first hero.
            Assert.True(loader.OpponentTeamList[0].transform.position.x > hero.transform.position.x);
            // Leaves the fight through pause and return.
            game.Send("click Canvas/FightView/Stop");
            game.Send("click Canvas/PauseView/Return");
            game.Send("wait 2");
        }
    }
}
