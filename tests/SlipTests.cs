/*
 * Runs the game through a Harness and checks single play paths, each test building its own Harness
 * in a using block so it is disposed at the end. Tests first set values on the shared
 * StrategyGameData singleton, then drive the views with typed commands such as click, wait, key
 * and show. They assert on the text that show or WaitFor returns and on the singleton's fields.
 * StartFight is the shared way into combat: reach a screen from home, press start, then wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// Slips mended in the game's code, each seen through the program's own start.
    /// </summary>
    public class SlipTests
    {
        /// <summary>
        /// Root path of the home menu; each click below names a child of it by appending a slash
        /// and the child's name.
        /// </summary>
        private const string Menu = "Canvas/HomeSceneMainMenuView";

        /// <summary>
        /// This is a property, so it reads StrategyGameData.Instance on every use, and after Reboot
        /// it sees whatever instance the game then holds.
        /// </summary>
        private static StrategyGameData Data => StrategyGameData.Instance;

        /// <summary>
        /// The argument is a whole command, not a path, so callers pass the click that opens the
        /// screen with the start button.
        /// </summary>
        private static void StartFight(Harness game, string from)
        {
            game.Home(from);
            game.Send("click Canvas/CombatManagerView/bg_down/start");
            game.Send("wait 4");
        }

        [Fact]
        public void AWonMainMissionPaysTheStageFought()
        {
            using var game = new Harness();
            // Both values are read before the fight so the later check is an exact sum: with 100
            // silver and a first-stage reward of 30, the profile must end at 130.
            int silver = Data.profile.Sliver, reward = Data.stageConfig.opponentConfigArray[0].SilverReward;
            StartFight(game, $"click {Menu}/arena");
            string shown = game.WaitFor("[Canvas/WinView/Quit]");

            // Carriage returns are stripped so the trailing newline matches whatever the line
            // ending is, and that newline keeps a longer number such as 300 from also matching 30.
            Assert.Contains($"Canvas/WinView/BG/Silver/Silver: {reward}\n", shown.Replace("\r", ""));
            Assert.Equal(silver + reward, Data.profile.Sliver);
            Assert.Equal(1, Data.profile.MissionDay);
        }

        [Fact]
        public void TheShopPutsEveryReadyAdHeroFirst()
        {
            using var game = new Harness();
            // Index 0 becomes an unhired ad hero whose one needed ad is already finished, and
            // index 7 reaches its own ad count, so both are ready and must lead the list in that
            // order.
            CharacterData first = Data.characterDataArray[0], sela = Data.characterDataArray[7];
            first.fromSliver = false;
            first.fromAds = first.adsNotAccumulate = true;
            first.Employ = false;
            first.adsNeed = 1;
            first.AdsFinished = 1;
            sela.AdsFinished = sela.adsNeed;
            game.Home($"click {Menu}/shop");
            // Keeps only the name lines of hero items in the shop content, in the order show
            // prints them.
            string[] names = game.Send("show").Replace("\r", "").Split('\n')
                .Where(l => l.Contains("/content/Item_Hero(Clone)") && l.Contains("/Name: ")).ToArray();

            Assert.EndsWith("Name: " + first.name, names[0]);
            Assert.EndsWith("Name: " + sela.name, names[1]);
        }

        [Fact]
        public void AGoldHireCatchesUpToTheSameExpAsASilverHire()
        {
            using var game = new Harness();
            // The config flag is turned on, and MissionDay and Gold are set so the hire takes
            // place on day 5 with enough gold to pay.
            Data.iapConfig.HaveNewRecruitSameEXP = true;
            Data.profile.MissionDay = 5;
            Data.profile.Gold = 10000;
            CharacterData hilde = Data.characterDataArray[5];
            game.Home($"click {Menu}/shop");
            // Finds Hilde's item by its name line and cuts the /Name: suffix off to get the item's
            // own path, whose Detail child is then clicked.
            string line = game.Send("show").Replace("\r", "").Split('\n').First(l => l.EndsWith("/Name: " + hilde.name));
            game.Send($"click {line.Substring(0, line.LastIndexOf("/Name: "))}/Detail");
            game.Send("click Canvas/CharacterInfoView/MainPanel/BG_Details/LinearLayout/Gold");
            game.Send("click Canvas/BuyPropConfirm/bg/buyButton");

            Assert.True(hilde.Employ);
            // The expected exp is entry 4 of expToLevelArray, read from the same config the game
            // uses, with MissionDay set to 5 above.
            Assert.Equal(Data.levelUpConfig.expToLevelArray[4].exp, hilde.Exp);
        }

        [Fact]
        public void TheEndlessFailPenaltySurvivesARestartAndPeakPreviewsItsDay()
        {
            using var game = new Harness();
            // Starts on day 29 with the endless reward day at 37; after the lost endless run the
            // test expects that day to be 30.
            Data.profile.MissionDay = 29;
            Data.missionConfig.EndlessModeRewardToDay = 37;
            const string endless = "Canvas/EndlessModeView/MissionViewBG";
            game.Home($"click {Menu}/mission");
            game.Send("click Canvas/MissionView/MissionViewBG/BGYellow/Endless");
            StartFight(game, $"click {endless}/Restart");
            // After the K key the test blocks until the fail view's quit button is shown, and only
            // then checks the reward day.
            game.Send("key K");
            game.WaitFor("[Canvas/FailView/Quit]");
            Assert.Equal(30, Data.missionConfig.EndlessModeRewardToDay);

            // The value is checked again after Reboot, so 30 must come back from the restart and
            // not only from memory.
            game.Reboot();
            Assert.Equal(30, Data.missionConfig.EndlessModeRewardToDay);
            Data.missionConfig.EndlessModeRewardToDay = 29;
            game.Home($"click {Menu}/mission");
            game.Send("click Canvas/MissionView/MissionViewBG/BGYellow/Endless");
            game.Send($"click {endless}/Peak");
            // With the reward day at 29, Peak must preview opponent entry 29, so the enemy grid
            // holds one child per team in that entry's teamArray.
            int waves = Data.stageConfig.opponentConfigArray[29].teamArray.Length;
            Assert.Equal(waves, GameObject.Find("Canvas/CombatManagerView/bg_up/enemy_bg/grid").transform.childCount);
        }

        [Fact]
        public void ASignInDayThatBecomesReadyCanBeClaimedInTheSameRun()
        {
            using var game = new Harness();
            const string claim = "[Canvas/SignInPopupView/bg/claim]";
            game.Home($"click {Menu}/signin");
            game.Send("click Canvas/SignInPopupView/bg/claim");
            game.Send("click Canvas/CongratulationView/close");
            game.Send("click Canvas/SignInPopupView/return");
            Assert.DoesNotContain(claim, game.Send("show"));

            const string key = "claim_timer_DailyGift";
            // Moves the stored claim timer back by 24 * 3600 = 86400 seconds, so reopening sign-in
            // in the same run must offer the claim again.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) - 24 * 3600);
            game.Send($"click {Menu}/signin");
            Assert.Contains(claim, game.Send("show"));
        }
    }
}
