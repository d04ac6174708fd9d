/*
 * Plays whole jobs through typed commands: each test builds a Harness, opens a menu screen with
 * game.Home, and then sends click, key, wait and show commands, waiting for screens with
 * game.WaitFor. State is read back from the show text, split into lines by Lines, and from
 * singletons such as the profile, Time.timeScale, PlayerPrefs and the views' Instance fields. The
 * tests read a bracketed path as a button that is offered, with " (disabled)" after it when it
 * cannot be clicked. Fights start through StartFight, and LoseMainMission ends one with the K key.
 * Static hooks a test changes are reset in finally.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Plugins;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// The fight-side and shop-side jobs not already walked by BattleTests and ViewsTests,
    /// each through the program's own start and typed commands.
    /// </summary>
    public class FightAndShopJobsTests
    {
        private const string Menu = "Canvas/HomeSceneMainMenuView";
        private const string Combat = "Canvas/CombatManagerView";
        private const string Fight = "Canvas/FightView";

        private static StrategyGameProfile Profile => StrategyGameData.Instance.profile;

        /// <summary>
        /// Indexes the array by the enum value, which TablesFitTheirIndexers checks for the first
        /// ten types.
        /// </summary>
        private static AchievementObject Achievement(AchievementType type) =>
            StrategyGameData.Instance.achievementConfig.achievementObjectArray[(int)type];

        /// <summary>
        /// Drops \r so the split is the same whatever the line ending; the whole-line checks below
        /// use the result.
        /// </summary>
        private static string[] Lines(string shown) => shown.Replace("\r", "").Split('\n');

        /// <summary>From the lineup: starts the fight with the saved team; the start animation is over after 4 s.</summary>
        private static void StartFight(Harness game)
        {
            game.Send($"click {Combat}/bg_down/start");
            Assert.Equal("FightScene", EngineLoop.ActiveScene);
            game.Send("wait 4");
        }

        /// <summary>Main mission with the saved team, lost by the K shortcut (heroes to 1 health).</summary>
        private static string LoseMainMission(Harness game)
        {
            game.Home($"click {Menu}/arena");
            StartFight(game);
            game.Send("key K");
            return game.WaitFor("[Canvas/FailView/Quit]");
        }

        [Fact]
        public void AnEmptyTeamCannotStart()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/arena");
            // The team starts in the first two frames; clicking both cards empties it, as the all
            // −1 team checked below shows.
            game.Send($"click {Combat}/bg_up/player_bg/CombatEmptyItem0/PickupItem(Clone)");
            game.Send($"click {Combat}/bg_up/player_bg/CombatEmptyItem1/PickupItem(Clone)");
            game.Send($"click {Combat}/bg_down/start");

            // The start click neither loads FightScene nor changes the team; the tip and all
            // highlight frames show instead.
            Assert.Equal("HomeScene", EngineLoop.ActiveScene);
            Assert.Contains("Canvas/TipsPopupView/bg/describe: " + LTLocalization.GetText("354"), game.Send("show"));
            Assert.All(InventoryManager.Instance.highLightFrameArray, f => Assert.True(f.gameObject.activeSelf));
            Assert.Equal(new[] { -1, -1, -1, -1 }, Profile.CurrentPlayerTeam);
            // Clicking the tip's mask closes it.
            game.Send("click Canvas/TipsPopupView/mask");
            Assert.DoesNotContain("TipsPopupView", game.Send("show"));
        }

        [Fact]
        public void ALostMainMissionKeepsTheDayAndEachWayHomeOpensItsScreen()
        {
            using var game = new Harness();
            // ways[i] is a FailView button, and screens[i] is the show text that proves its screen
            // came up.
            string[] ways = { "Recruit", "Replace", "Quit" };
            string[] screens = { "[Canvas/RecruitingManagerView/return]", "Canvas/SkillReplaceView", $"[{Combat}/bg_down/start]" };
            for (int i = 0; i < ways.Length; i++)
            {
                LoseMainMission(game);
                // A loss leaves the day at 0.
                Assert.Equal(0, Profile.MissionDay);
                game.Send($"click Canvas/FailView/{ways[i]}");
                game.Send("wait 1");
                Assert.Equal("HomeScene", EngineLoop.ActiveScene);
                Assert.Contains(screens[i], game.Send("show"));
                // Rebooted so that each loss starts from a new boot.
                game.Reboot();
            }
        }

        [Fact]
        public void TheMissionPickerUnlocksBountyAtDayNineAndEndlessAtDay29()
        {
            using var game = new Harness();
            const string picker = "Canvas/MissionView/MissionViewBG/BGYellow";
            game.Home($"click {Menu}/mission");
            string shown = game.Send("show");
            Assert.Contains($"[{picker}/Bounty] (disabled)", shown);
            Assert.Contains($"[{picker}/Endless] (disabled)", shown);

            game.Send("click Canvas/MissionView/Quit");
            // The day is changed while the picker is closed, so the next open reads it.
            Profile.MissionDay = 9;
            game.Send($"click {Menu}/mission");
            shown = game.Send("show");
            // Matched against whole lines, so "[.../Bounty] (disabled)" does not count as the
            // enabled button.
            Assert.Contains($"[{picker}/Bounty]", Lines(shown));
            Assert.Contains($"[{picker}/Endless] (disabled)", shown);

            game.Send("click Canvas/MissionView/Quit");
            Profile.MissionDay = 29;
            game.Send($"click {Menu}/mission");
            // At day 29 the Endless button can be clicked and opens its screen.
            game.Send($"click {picker}/Endless");
            Assert.Contains("[Canvas/EndlessModeView/MissionViewBG/Restart]", game.Send("show"));
        }

        [Fact]
        public void ABountyWinPaysItsSilverAndCountsTheBountyHunterOnce()
        {
            using var game = new Harness();
            Profile.MissionDay = 9;
            // Sliver is read before the fight; the win must add exactly the 69 that the Easy tier
            // shows.
            int silver = Profile.Sliver;
            game.Home($"click {Menu}/mission");
            game.Send("click Canvas/MissionView/MissionViewBG/BGYellow/Bounty");
            string shown = game.Send("show");
            Assert.Contains("Canvas/BountyMissionView/MissionViewBG/Easy/Tip: 69", shown);
            Assert.Contains("Canvas/BountyMissionView/MissionViewBG/Easy/Tip2: 190", shown);

            game.Send("click Canvas/BountyMissionView/MissionViewBG/Easy");
            Assert.Contains($"{Combat}/title_bg/title: " + LTLocalization.GetText("31"), game.Send("show"));
            StartFight(game);
            shown = game.WaitFor("[Canvas/WinView/Quit]");

            Assert.Contains("Canvas/WinView/BG/Silver/Silver: 69", shown);
            Assert.Equal(silver + 69, Profile.Sliver);
            // One win counts once.
            Assert.Equal(1, Achievement(AchievementType.BountyHunter).AchieveCount);
            // A bounty win leaves the mission day at 9, while a main-mission win moves it.
            Assert.Equal(9, Profile.MissionDay);
        }

        [Fact]
        public void AClearedEndlessRoundContinuesToTheNextDay()
        {
            using var game = new Harness();
            Profile.MissionDay = 29;
            // Set before the screen opens, so Continue shows 12.
            StrategyGameData.Instance.missionConfig.EndlessModeDay = 12;
            const string endless = "Canvas/EndlessModeView/MissionViewBG";
            game.Home($"click {Menu}/mission");
            game.Send("click Canvas/MissionView/MissionViewBG/BGYellow/Endless");
            Assert.Contains($"{endless}/Continue/Text: 12", game.Send("show"));
            game.Send($"click {endless}/Restart");
            // Restart followed by return from the lineup disables Continue: the restart has
            // dropped day 12 even without a fight.
            game.Send($"click {Combat}/return");
            Assert.Contains($"[{endless}/Continue] (disabled)", game.Send("show"));
            game.Send($"click {endless}/Restart");
            Assert.Contains($"{Combat}/title_bg/title: " + LTLocalization.GetText("32"), game.Send("show"));
            StartFight(game);
            // Time.time is scaled game time.
            float start = Time.time;
            Assert.Contains($"{Fight}/TopBar/Infinity: ", game.Send("show"));

            // Clearing the first round offers continue; taking it sets EndlessModeDay to 1.
            game.WaitFor("[Canvas/CongratulationView_Endless/continue]");
            float firstRound = Time.time - start;
            game.Send("click Canvas/CongratulationView_Endless/continue");
            Assert.Equal(1, StrategyGameData.Instance.missionConfig.EndlessModeDay);
            game.Send("wait 6");
            // Six seconds later the new round has opponents.
            Assert.True(CharacterLoader.Instance.ActiveOpponent > 0);

            // After 14 more seconds K ends the run. The longest Data row, in seconds, must beat
            // the first round by more than 10: with a 30 s first round it needs at least 41 s, so
            // the survival time spans both rounds.
            game.Send("wait 14");
            game.Send("key K");
            game.WaitFor("[Canvas/FailView/Statistical]");
            game.Send("click Canvas/FailView/Statistical");
            int longest = Lines(game.Send("show")).Where(l => l.Contains("/Entry1/Data: "))
                .Max(l => int.Parse(Regex.Match(l, @"Data: (\d+)s").Groups[1].Value));
            Assert.True(longest > firstRound + 10, $"survived {longest} s, first round {firstRound} s");
        }

        [Fact]
        public void TheHudCountsDownShowsTheWaveAndTotalsTheTeams()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/arena");
            StartFight(game);
            game.WaitFor($"{Fight}/Warning/Text: 1", 6);
            // The clock counts down: 02:5x here and 02:4x ten seconds later, for example 02:55 and
            // then 02:45.
            Assert.Contains($"{Fight}/TopBar/Time: 02:5", game.Send("show"));
            game.Send("wait 10");
            Assert.Contains($"{Fight}/TopBar/Time: 02:4", game.Send("show"));
            // The left team's total stays above 0 and at most its maximum.
            var left = FightView.Instance.transform.Find("TopBar/Blood_left/Blood").GetComponent<TotalBloodProgressBar>();
            Assert.True(left.blood > 0 && left.blood <= left.bloodMax);
        }

        [Fact]
        public void AReadyManualSkillFiresAndWaitsForItsCooldown()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/arena");
            StartFight(game);
            const string skill = Fight + "/SkillArea/ManualSkillButton0";
            game.WaitFor($"[{skill}/Button]", 30);

            game.Send($"click {skill}/Button");
            string shown = game.Send("show");
            // Polls every 0.5 s, at most 30 times, until the mask shows a cooldown digit from 1 to
            // 9.
            for (int i = 0; i < 30 && !Regex.IsMatch(shown, skill + "/Mask/Text: [1-9]"); i++)
            {
                game.Send("wait 0.5");
                shown = game.Send("show");
            }
            Assert.Matches(skill + "/Mask/Text: [1-9]", shown);
            // While the skill cools down, its button is not offered.
            Assert.DoesNotContain($"[{skill}/Button]", shown);
        }

        [Fact]
        public void ABossAttackShowsTheDodgePromptAndNeverRemindIsKept()
        {
            using var game = new Harness();
            // The test relies on the day-9 stage for the boss attack.
            Profile.MissionDay = 9;
            game.Home($"click {Menu}/arena");
            StartFight(game);
            string shown = game.Send("show");
            // Up to 120 rounds of key G and a one-second wait, stopping once Nomore is offered.
            for (int i = 0; i < 120 && !shown.Contains($"[{Fight}/JumpBar/Nomore]"); i++)
            {
                game.Send("key G");
                game.Send("wait 1");
                shown = game.Send("show");
            }
            Assert.Contains($"[{Fight}/JumpBar/Nomore]", shown);

            game.Send($"click {Fight}/JumpBar/Nomore");
            // The never-remind choice is kept as a PlayerPrefs key.
            Assert.True(PlayerPrefs.HasKey("NeverRemind"));
            Assert.Contains($"{Fight}/JumpBar/Yes: ", game.Send("show"));
            // Five seconds later the prompt is gone.
            game.Send("wait 5");
            Assert.DoesNotContain($"{Fight}/JumpBar", game.Send("show"));
        }

        [Fact]
        public void SpeedOpensTheOfferUntilBoughtThenCycles()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/arena");
            StartFight(game);
            game.Send($"click {Fight}/Quick");
            Assert.Contains("[Canvas/UIShopHelpView_SpeedUp/return]", game.Send("show"));
            // The offer pauses the fight at timeScale 0; closing it restores 1.
            Assert.Equal(0f, Time.timeScale);
            game.Send("click Canvas/UIShopHelpView_SpeedUp/return");
            Assert.Equal(1f, Time.timeScale);

            StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2 = true;
            // Once the product is bought, each click steps the speed 1 → 2 → 4 → 1.
            float[] speeds = { 2f, 4f, 1f };
            foreach (float speed in speeds)
            {
                game.Send($"click {Fight}/Quick");
                Assert.Equal(speed, Time.timeScale);
            }
        }

        [Fact]
        public void PauseSwitchesMusicContinuesAndLeavesWithoutReward()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/arena");
            StartFight(game);
            game.Send($"click {Fight}/Stop");
            Assert.Contains("Canvas/PauseView/Music/Switch1/MusicOn: ", game.Send("show"));
            // Pausing sets timeScale to 0.
            Assert.Equal(0f, Time.timeScale);

            game.Send("click Canvas/PauseView/Music/Switch1/Button");
            Assert.Contains("Canvas/PauseView/Music/Switch1/MusicOff: ", game.Send("show"));
            // The switch also turns AudioManager's music off.
            Assert.False(AudioManager.Instance.MusicStatus);
            game.Send("click Canvas/PauseView/Continue");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Canvas/PauseView", game.Send("show"));

            game.Send($"click {Fight}/Stop");
            // Return from pause goes home with the lineup button on screen and the day still 0, so
            // leaving pays no win.
            game.Send("click Canvas/PauseView/Return");
            game.Send("wait 1");
            Assert.Equal("HomeScene", EngineLoop.ActiveScene);
            Assert.Contains($"[{Menu}/arena]", game.Send("show"));
            Assert.Equal(0, Profile.MissionDay);
        }

        [Fact]
        public void TheWinScreenPaysWhatItShowsOnceAndQuitsToTheLineup()
        {
            using var game = new Harness();
            int gold = Profile.Gold, silver = Profile.Sliver;
            game.Home($"click {Menu}/arena");
            StartFight(game);
            string shown = game.WaitFor("[Canvas/WinView/Quit]");

            // The shown gain is compared with the profile's real gain as whole lines, so a shown 1
            // does not match a paid 10.
            Assert.Contains($"Canvas/WinView/BG/Gold/Gold: {Profile.Gold - gold}", Lines(shown));
            Assert.Contains($"Canvas/WinView/BG/Silver/Silver: {Profile.Sliver - silver}", Lines(shown));
            Assert.Contains("Canvas/WinView/StarPanel/StaticStar1: ", shown);
            Assert.Contains("[Canvas/WinView/MVP/Statistical]", shown);
            // One win counts Clearance once.
            Assert.Equal(1, Achievement(AchievementType.Clearance).AchieveCount);

            game.Send("click Canvas/WinView/Quit");
            game.Send("wait 1");
            Assert.Contains($"{Combat}/title_bg/Text: 1", game.Send("show"));
            int paid = Profile.Sliver;
            // Sliver is read after the quit and checked after a reboot, so the payment was saved.
            game.Reboot();
            Assert.Equal(paid, StrategyGameData.Instance.profile.Sliver);
        }

        [Fact]
        public void StatisticsShowOneRowPerHero()
        {
            using var game = new Harness();
            LoseMainMission(game);
            game.Send("click Canvas/FailView/Statistical");
            string[] rows = Lines(game.Send("show")).Where(l => l.Contains("/Entry1/Data: ")).ToArray();

            // There is one Data row for each hero of the player's team.
            Assert.Equal(CharacterLoader.Instance.PlayerTeamList.Count, rows.Length);
            Assert.All(rows, r => Assert.Matches(@"Data: \d+s", r));
            game.Send("click Canvas/StatisticalView/Quit");
            Assert.Contains("[Canvas/FailView/Quit]", game.Send("show"));
        }

        [Fact]
        public void AHeroIsHiredWithSilverFromTheShop()
        {
            using var game = new Harness();
            const string card = "Canvas/ShopView/ShopViewBG/Tab_Hero/LoopScroll/content/Item_Hero(Clone)";
            game.Home($"click {Menu}/shop");
            CharacterData hero = ShopView.Instance.CharacterDataList[0];
            // The price plus 5, so a correct hire leaves exactly 5.
            Profile.Sliver = hero.sliverNeed + 5;
            Assert.Contains($"{card}/Name: {hero.name}", game.Send("show"));

            game.Send($"click {card}/button_Silver");
            game.Send("click Canvas/BuyPropConfirm/bg/buyButton");
            Assert.True(hero.Employ);
            Assert.Equal(5, Profile.Sliver);
            Assert.Contains("[Canvas/CongratulationView/close]", game.Send("show"));
        }

        [Fact]
        public void TheFirstSignInPaysDayOneOnceAndTomorrowStaysLocked()
        {
            using var game = new Harness();
            int silver = Profile.Sliver;
            game.Home($"click {Menu}/signin");
            // GameObject.Find returns only active objects, so null means the day-1 check mark is
            // not showing.
            Assert.Null(GameObject.Find("Canvas/SignInPopupView/bg/day1/check"));

            game.Send("click Canvas/SignInPopupView/bg/claim");
            Assert.Equal(silver + ZendaRaData.Instance.DailyGiftInfoArray[0].coinCount, Profile.Sliver);
            game.Send("click Canvas/CongratulationView/close");
            Assert.NotNull(GameObject.Find("Canvas/SignInPopupView/bg/day1/check"));
            // The next day's mark stays hidden.
            Assert.Null(GameObject.Find("Canvas/SignInPopupView/bg/day2/check"));
            // The claim button now carries text 392 and is no longer offered as a button.
            string locked = "Canvas/SignInPopupView/bg/claim/Text: " + LTLocalization.GetText("392");
            Assert.Contains(locked, game.Send("show"));
            Assert.DoesNotContain("[Canvas/SignInPopupView/bg/claim]", game.Send("show"));

            // After a reboot the button is still locked.
            game.Reboot();
            game.Home($"click {Menu}/signin");
            Assert.Contains(locked, game.Send("show"));
        }

        [Fact]
        public void ACompleteAchievementPaysItsGoldAndRisesALevel()
        {
            using var game = new Harness();
            AchievementObject clearance = Achievement(AchievementType.Clearance);
            // Setting the count to the first goal completes tier 0.
            clearance.AchieveCount = clearance.valueArray[0];
            int gold = Profile.Gold;
            game.Home($"click {Menu}/achievement");
            // The row is found by its localized title 182, and its path is everything before
            // "/title: ": "…/Row/title: T" gives "…/Row".
            string title = Lines(game.Send("show")).First(l => l.EndsWith("/title: " + LTLocalization.GetText("182")));
            string row = title.Substring(0, title.LastIndexOf("/title: "));

            game.Send($"click {row}/receive_button");
            Assert.Equal(gold + clearance.rewardArray[0], Profile.Gold);
            Assert.Equal(1, clearance.Level);
            Assert.Contains($"count: x{clearance.rewardArray[0]}", game.Send("show"));
        }

        [Fact]
        public void TheTimedOfferOpensAndOnlyAPaidOfferCreditsItsPack()
        {
            using var game = new Harness();
            // isBuyOrTimeOut is static and carries across tests, so it is reset here and again in
            // finally.
            HomeSceneMainMenuView.isBuyOrTimeOut = false;
            // Saved before the reboot, so the new boot starts with UserState 1.
            PlayerPrefs.SetInt("UserState", 1);
            PlayerPrefs.Save();
            game.Reboot();
            SpecialRewardInfo pack = ZendaRaData.Instance.SpecialRewardInfoArray[0];
            int gold = Profile.Gold, silver = Profile.Sliver;
            game.Home($"click {Menu}/specialreward");
            Assert.Contains("Canvas/SpecialRewardView/bg/bg/buy/Text: " + pack.priceTag, game.Send("show"));

            // With Store.Answer unset, the buy click pays nothing.
            game.Send("click Canvas/SpecialRewardView/bg/bg/buy");
            Assert.Equal(gold, Profile.Gold);
            // Answers true only for this pack's iapKey.
            Store.Answer = key => key == pack.iapKey;
            try
            {
                game.Send("click Canvas/SpecialRewardView/bg/bg/buy");
            }
            finally
            {
                // The static hooks are reset even when an assertion fails, so later tests are not
                // affected.
                Store.Answer = null;
                HomeSceneMainMenuView.isBuyOrTimeOut = false;
            }
            Assert.Equal(gold + pack.gold, Profile.Gold);
            Assert.Equal(silver + pack.silver, Profile.Sliver);
            // The paid offer is recorded in PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("SpecialRewardIap"));
            Assert.Contains($"count: x{pack.gold}", game.Send("show"));
        }
    }
}
