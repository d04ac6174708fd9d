/*
 * Drives the home scene through the Harness, one scenario per test. Each test starts a fresh game
 * on its own data folder, then edits saved state through StrategyGameData or PlayerPrefs and
 * reboots so the game starts from that state. It then clicks printed paths and checks both the
 * show output and the profile or hero data. Home and OpenJail wrap the intro skip and the
 * edit-then-reboot-then-open-recruit steps. Several tests reboot once more to check that a change
 * was kept. All tests share the static game data, and the assembly turns off test parallelization.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// The home scene's jobs, one test each, through the program's own start and typed commands. The settings popup
    /// is ViewsTests' job.
    /// </summary>
    public class HomeJobsTests
    {
        /// <summary>
        /// Root paths of the views as the host prints them. A path in square brackets in the show
        /// output is what the tests then click.
        /// </summary>
        private const string Menu = "Canvas/HomeSceneMainMenuView";
        private const string Jail = "Canvas/RecruitingManagerView";
        private const string Info = "Canvas/CharacterInfoView";
        private const string Buy = "Canvas/BuyPropConfirm";
        private const string Team = "Canvas/TeamManagerView";
        private const string Skill = "Canvas/SkillReplaceView";
        /// <summary>
        /// Unity adds "(Clone)" to the names of instantiated objects, so list items are reached
        /// under that name. A "#n" suffix picks one among same-named siblings.
        /// </summary>
        private const string Slot = Jail + "/recruiting/scrollrect/RecruitingItemManager(Clone)";
        private const string Cell = Team + "/BG/bg_up/scrollrect/TeamItemManager(Clone)";
        /// <summary>
        /// Parent of the Silver, Gold and Video hire-price buttons on the hero info screen.
        /// </summary>
        private const string Price = Info + "/MainPanel/BG_Details/LinearLayout";

        /// <summary>
        /// Read on every access rather than cached, so after a Reboot it reaches whatever instance
        /// the new boot loaded.
        /// </summary>
        private static StrategyGameProfile Profile => StrategyGameData.Instance.profile;

        /// <summary>
        /// Indexes the hero table by id. The same id is printed as {HeroN} and clicked as HeroN.
        /// </summary>
        private static CharacterData Hero(int id) => StrategyGameData.Instance.characterDataArray[id];

        /// <summary>Boots (again), closes the first launch's intro if it shows and returns what the menu shows.</summary>
        private static string Home(Harness game, bool reboot = false)
        {
            // With reboot the game starts again on the same data folder, so values written
            // beforehand are what the new boot sees.
            if (reboot)
            {
                game.Reboot();
            }
            return game.Home();
        }

        /// <summary>Saves these jail candidates, boots again and opens the recruit screen.</summary>
        private static string OpenJail(Harness game, params int[] candidates)
        {
            // The list is written before the reboot so the recruit screen is built from exactly
            // these ids. This replaces whatever candidates the fresh profile had.
            StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList = new List<int>(candidates);
            Home(game, true);
            // Returns the click output followed by a fresh show, so callers see the state after
            // the recruit screen opens.
            return game.Send($"click {Menu}/recruit") + game.Send("show");
        }

        [Fact]
        public void TheMenuShowsTheSavedDayWithTheTeamOutsideAndTheCandidatesHidden()
        {
            using var game = new Harness();
            // Set after the first boot. The reboot below must carry 12 through to the menu's
            // survive counter.
            Profile.MissionDay = 12;

            string shown = Home(game, true);

            Assert.Contains($"{Menu}/Image_survive/text: 12", shown);
            Assert.Contains($"[{Menu}/recruit]", shown);
            Assert.Contains("{Hero0}", shown);
            Assert.Contains("{Hero1}", shown);
            // Heroes waiting in the jail must not appear on the home scene; only the employed
            // Hero0 and Hero1 do.
            foreach (int id in StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList)
            {
                Assert.DoesNotContain("{Hero" + id + "}", shown);
            }
        }

        [Fact]
        public void TheIntroPlaysOnTheFirstLaunchOnly()
        {
            using var game = new Harness();
            Assert.Contains("[Canvas/UIAnimationView/skip]", game.Send("show"));

            game.Send("click Canvas/UIAnimationView/skip");
            // The skip on the first launch must be remembered, so the second boot shows no
            // UIAnimationView at all.
            game.Reboot();

            Assert.DoesNotContain("UIAnimationView", game.Send("show"));
        }

        [Fact]
        public void RatePromptAfterFourDailyGiftsUntilTheTickSaysNoMore()
        {
            using var game = new Harness();
            // The first boot consumes the intro, so the reboot below opens straight onto the rate
            // prompt.
            Home(game);
            // Four claimed daily-gift periods is the count this test expects to bring up the
            // prompt.
            PlayerPrefs.SetInt("claim_timer_periods_DailyGift", 4);
            Assert.Contains("[Canvas/RatePopupView/background/rate]", Home(game, true));

            // Ticking the box before cancelling is what keeps the prompt from returning on the
            // next boot. Cancelling alone only closes it for now.
            game.Send("click Canvas/RatePopupView/background/tickchoose");
            game.Send("click Canvas/RatePopupView/background/cancel");

            Assert.Contains($"[{Menu}/recruit]", game.Send("show"));
            Assert.DoesNotContain("RatePopupView", Home(game, true));
        }

        [Fact]
        public void EscapeAsksAndConfirmQuits()
        {
            using var game = new Harness();
            Home(game);
            // Escape opens the quit dialog. Cancel returns to the menu, and confirm ends the run,
            // which Finished reports.
            game.Send("key Escape");
            game.Send("click Canvas/QuitGameView/background/cancel");
            Assert.Contains($"[{Menu}/recruit]", game.Send("show"));

            game.Send("key Escape");
            game.Send("click Canvas/QuitGameView/background/confirm");

            Assert.True(game.Finished);
        }

        [Fact]
        public void TheMailShowsOnANoticeDayIsMarkedReadAndClosesByItsMask()
        {
            using var game = new Harness();
            // A fresh profile's day is not a notice day, so the mail button is absent. Day 8 is
            // the one this test expects to show it.
            Assert.DoesNotContain($"[{Menu}/message]", Home(game));
            Profile.MissionDay = 8;

            Assert.Contains($"[{Menu}/message]", Home(game, true));
            game.Send($"click {Menu}/message");
            // Opening the mail stores 1 under "MessageMail", marking it read. The button stays on
            // the menu after the mask closes the view.
            Assert.Equal(1, PlayerPrefs.GetInt("MessageMail"));
            Assert.Contains("[Canvas/MessageMailView/mask]", game.Send("show"));
            game.Send("click Canvas/MessageMailView/mask");

            Assert.Contains($"[{Menu}/message]", game.Send("show"));
            Assert.DoesNotContain("MessageMailView", game.Send("show"));
        }

        [Fact]
        public void TheJailShowsCandidatesAndSlotsAndReturnHidesThem()
        {
            using var game = new Harness();
            string shown = OpenJail(game, 2, 3, 4);

            // Reads as 2 employed heroes of 4 places. The slot list ends at #4, with no #5.
            Assert.Contains($"{Jail}/recruiting/Text: 2/4", shown);
            Assert.Contains("{Hero3}", shown);
            Assert.Contains($"[{Slot}#4]", shown);
            Assert.DoesNotContain($"[{Slot}#5]", shown);

            game.Send($"click {Jail}/return");

            shown = game.Send("show");
            Assert.Contains($"[{Menu}/recruit]", shown);
            Assert.DoesNotContain("{Hero3}", shown);
        }

        [Fact]
        public void AHireWithSilverWalksToTheKeeperAndAFullRosterOpensTheSlotScreen()
        {
            using var game = new Harness();
            OpenJail(game, 2, 3, 4);
            game.Send("click Hero2");
            // Hero2 costs 150 silver. With 150 left afterward, these two numbers imply a fresh
            // profile starts with 300 silver.
            Assert.Contains($"{Price}/Silver/Price: 150", game.Send("show"));

            game.Send($"click {Price}/Silver");
            game.Send($"click {Buy}/bg/buyButton");
            game.Send("click Canvas/CongratulationView/close");
            Assert.Contains($"[{Info}/MainPanel/BG_Details/Fire]", game.Send("show"));
            game.Send($"click {Info}/Quit");
            // The wait gives the hired hero time to leave the jail before the count is read again
            // (3/4).
            game.Send("wait 3");

            string shown = game.Send("show");
            Assert.Contains($"{Jail}/recruiting/Text: 3/4", shown);
            Assert.DoesNotContain("{Hero2}", shown);
            Assert.Equal(150, Profile.Sliver);
            // The hired id is removed from the saved candidate list, and the others keep their
            // order.
            Assert.Equal(new List<int> { 3, 4 }, StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList);

            // Marking Hero3 employed fills the fourth place. Paying for Hero4 then opens
            // RecruitingSlotView instead of hiring, and Hero4 stays unemployed.
            Hero(3).Employ = true;
            game.Send("click Hero4");
            game.Send($"click {Price}/Silver");
            Assert.Contains("Canvas/RecruitingSlotView", game.Send("show"));
            Assert.False(Hero(4).Employ);
        }

        [Fact]
        public void TheFreeRefreshStartsTheTimerAndThenARefreshCostsGold()
        {
            using var game = new Harness();
            OpenJail(game, 2, 3, 4);

            // The first refresh is free: gold stays at 50, and the one-hour timer starts counting
            // down from 00:59:59.
            game.Send($"click {Jail}/reflash/reflash");
            Assert.Contains($"{Jail}/reflash/bg/time: 00:59:59", game.Send("show"));
            Assert.Equal(50, Profile.Gold);

            // While the timer runs, a refresh asks for 5 gold, so confirming leaves 50 − 5 = 45.
            // Every new candidate must then appear on screen.
            game.Send($"click {Jail}/reflash/reflash");
            Assert.Contains($"{Buy}/bg/gold/goldText: 5", game.Send("show"));
            game.Send($"click {Buy}/bg/buyButton");

            string shown = game.Send("show");
            Assert.Equal(45, Profile.Gold);
            Assert.DoesNotContain(Buy, shown);
            foreach (int id in StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList)
            {
                Assert.Contains("{Hero" + id + "}", shown);
            }
        }

        [Fact]
        public void SilverRaisesTheRecruitLevelAndThePricesMoveOn()
        {
            using var game = new Harness();
            OpenJail(game, 2, 3, 4);
            game.Send($"click {Jail}/flag");

            game.Send("click Canvas/RecruitingLevelView/bg/recruite_silver");
            // Paying silver raises the recruit level from 0 to 1, leaves 100 silver, and the next
            // level's silver price reads 400.
            game.Send($"click {Buy}/bg/buyButton");

            string shown = game.Send("show");
            Assert.Contains("Canvas/RecruitingLevelView/bg/bg_right/levelText: 1", shown);
            Assert.Contains("Canvas/RecruitingLevelView/bg/recruite_silver/Text: 400", shown);
            Assert.Equal(1, Profile.RecruitLevel);
            Assert.Equal(100, Profile.Sliver);
        }

        [Fact]
        public void TheHelpPopupOpensAndCloses()
        {
            using var game = new Harness();
            OpenJail(game, 2, 3, 4);

            game.Send($"click {Jail}/help");
            Assert.Contains("[Canvas/HelpPopupView/return]", game.Send("show"));
            game.Send("click Canvas/HelpPopupView/return");

            Assert.Contains($"[{Jail}/help]", game.Send("show"));
        }

        [Fact]
        public void EnoughAdsLetThePlusCellAddASlot()
        {
            using var game = new Harness();
            Home(game);
            // Two watched ads are what the plus cell asks for (2/2). Clicking it raises HeroCount
            // from 4 to 5, shown as 2/5.
            Profile.AdsCount = 2;
            game.Send($"click {Menu}/team");
            Assert.Contains($"{Cell}#4/Video/Text_ads: 2/2", game.Send("show"));

            game.Send($"click {Cell}#4");

            Assert.Equal(5, Profile.HeroCount);
            Assert.Contains($"{Team}/BG/Text: 2/5", game.Send("show"));
        }

        [Fact]
        public void TheRosterSortsItsHeroesByAttackAndByHealth()
        {
            using var game = new Harness();
            Home(game);
            game.Send($"click {Menu}/team");
            Assert.Contains($"{Team}/BG/Text: 2/4", game.Send("show"));

            // The top cell after each sort is the hero with the highest value for that stat: Kira
            // by attack, Bram by health.
            game.Send($"click {Team}/BG/attack");
            game.Send($"click {Cell}");
            Assert.Contains($"{Info}/MainPanel/BG_Hero/NameArea/Name: Kira", game.Send("show"));
            game.Send($"click {Info}/Quit");
            game.Send($"click {Team}/BG/health");
            game.Send($"click {Cell}");

            Assert.Contains($"{Info}/MainPanel/BG_Hero/NameArea/Name: Bram", game.Send("show"));
        }

        [Fact]
        public void HeroInfoShowsStatsSkillsAndStory()
        {
            using var game = new Harness();
            Home(game);
            game.Send($"click {Menu}/team");
            // Cell#1 is Kira, the same hero the fire test dismisses. Feature1 opens the detail
            // panel for the first skill.
            game.Send($"click {Cell}#1");
            game.Send($"click {Info}/MainPanel/BG_Details/BG/Feature1");

            string shown = game.Send("show");
            Assert.Contains($"{Info}/MainPanel/BG_Hero/Property/ATK: 36", shown);
            Assert.Contains($"{Info}/MainPanel/BG_Hero/Property/HP: 300", shown);
            Assert.Contains($"{Info}/MainPanel/BG_Hero/Property/LevelArea/ExpBar/ExpBarUp: fill ", shown);
            Assert.Contains($"{Info}/MainPanel/BG_Details/SkillArea/SkillView(Clone)/Name: ", shown);
            // Skill names are looked up under the skill id plus 122; for example, Skill0 = 3 reads
            // key "125".
            Assert.Contains($"{Info}/MainPanel/FeatureDetail/Name: " + LTLocalization.GetText((Hero(1).Skill0 + 122).ToString()), shown);

            game.Send($"click {Info}/MainPanel/Story");

            Assert.Contains($"{Info}/MainPanel/BG_Story/Story: " + LTLocalization.GetText(Hero(1).BiagraphyKey), game.Send("show"));
        }

        [Fact]
        public void AFiredHeroLeavesTheRoster()
        {
            using var game = new Harness();
            Home(game);
            game.Send($"click {Menu}/team");
            game.Send($"click {Cell}#1");
            game.Send($"click {Info}/MainPanel/BG_Details/Fire");
            Assert.Contains("Canvas/HeroFirePopupView/bg/name: Kira", game.Send("show"));

            game.Send("click Canvas/HeroFirePopupView/bg/yes");

            Assert.Contains($"{Team}/BG/Text: 1/4", game.Send("show"));
            // After the reboot, Hero(1) reads the reloaded data, so this checks that the firing
            // was saved and not just shown.
            game.Reboot();
            Assert.False(Hero(1).Employ);
        }

        [Fact]
        public void ASkillIsReplacedAndASlotUnlockedWithSilverAndKept()
        {
            using var game = new Harness();
            Home(game);
            game.Send($"click {Menu}/team");
            game.Send($"click {Cell}");
            game.Send($"click {Info}/MainPanel/BG_Details/SkillReplace");

            game.Send($"click {Skill}/BG/BG/BG/ButtonArea_Replace/Silver");
            game.Send($"click {Buy}/bg/buyButton");
            // The replace takes time before CongratulationView lists the new skill, hence the
            // six-second wait before show.
            game.Send("wait 6");
            Assert.Contains("Canvas/CongratulationView/bg/items/item0/name: " + LTLocalization.GetText((Hero(0).Skill0 + 122).ToString()), game.Send("show"));
            game.Send("click Canvas/CongratulationView/close");
            game.Send($"click {Skill}/BG/BG/FeatureBG/FeatureArea/FeatureIcon(Clone)#1");
            game.Send($"click {Skill}/BG/BG/BG/ButtonArea_UnLock/Silver");
            game.Send($"click {Buy}/bg/buyButton");
            game.Send("wait 6");

            // The replace and the unlock together spend all the silver this fresh profile had.
            Assert.Equal(0, Profile.Sliver);
            // Both skill ids are captured before the reboot and must be unchanged after it. Skill1
            // must no longer be -1 once the unlock is paid.
            int[] skills = { Hero(0).Skill0, Hero(0).Skill1 };
            game.Reboot();
            Assert.Equal(skills, new[] { Hero(0).Skill0, Hero(0).Skill1 });
            Assert.NotEqual(-1, skills[1]);
        }

        [Fact]
        public void GoldPaysWhenEnoughElseTheShopOpens()
        {
            using var game = new Harness();
            OpenJail(game, 5, 12);
            game.Send("click Hero12");
            game.Send($"click {Price}/Gold");
            // Hero12's gold price is more than this profile holds, so the buy button carries the
            // key "104" label. Pressing it opens the shop without hiring.
            Assert.Contains($"{Buy}/bg/buyButton/Text: " + LTLocalization.GetText("104"), game.Send("show"));

            game.Send($"click {Buy}/bg/buyButton");
            Assert.Contains("[Canvas/ShopView/ShopViewBG/Quit]", game.Send("show"));
            Assert.False(Hero(12).Employ);
            game.Send("click Canvas/ShopView/ShopViewBG/Quit");
            game.Send($"click {Buy}/return");
            game.Send($"click {Info}/Quit");
            game.Send("click Hero5");
            game.Send($"click {Price}/Gold");
            // Hero5's gold purchase goes through: the dialog shows the key "275" text, and
            // confirming leaves 20 gold.
            Assert.Contains($"{Buy}/bg/describe: " + LTLocalization.GetText("275"), game.Send("show"));
            game.Send($"click {Buy}/bg/buyButton");

            Assert.Equal(20, Profile.Gold);
            Assert.True(Hero(5).Employ);
        }

        [Fact]
        public void ThirdWatchedAdHiresTheAdHero()
        {
            using var game = new Harness();
            OpenJail(game, 7);
            game.Send("click Hero7");
            game.Send($"click {Price}/Video");
            game.Send($"click {Price}/Video");
            // Each Video click counts one watched ad toward the 3 this hero needs. The third click
            // hires Hero7 and leaves AdsCount at 3.
            Assert.Contains($"{Price}/Video/Text: 2/3", game.Send("show"));

            game.Send($"click {Price}/Video");

            Assert.Contains("[Canvas/CongratulationView/close]", game.Send("show"));
            Assert.True(Hero(7).Employ);
            Assert.Equal(3, Profile.AdsCount);
        }
    }
}
