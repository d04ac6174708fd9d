/*
 * Drives the settings and store views through a Harness with typed commands, and checks the shared
 * singletons before and after a Reboot. The settings test flips switches, reboots to see that they
 * are kept, then clears the save and expects a fresh game. The store test sets the static
 * Store.Answer to decide which purchase keys succeed, and it resets that value in finally so later
 * tests see null again.
 */
using Plugins;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// The views of the settings and the store, through the program's own start and typed commands.
    /// </summary>
    public class ViewsTests
    {
        private const string Menu = "Canvas/HomeSceneMainMenuView";
        private const string Setting = "Canvas/SettingView";

        [Fact]
        public void SettingSwitchesPersistAcrossABootAndClearingTheSaveBootsAFreshGame()
        {
            using var game = new Harness();
            game.Home($"click {Menu}/setup");
            // Music starts on, so its On label must be present the first time the view is shown.
            Assert.Contains($"{Setting}/Music/Switch1/MusicOn: ", game.Send("show"));

            game.Send($"click {Setting}/Music/Switch1/Button");
            game.Send($"click {Setting}/Notification/Switch3/Button");
            // Music and notification are switched off before Reboot while sound is left alone, so
            // after the restart the labels and the singletons' flags must match that mix.
            game.Reboot();
            game.Home($"click {Menu}/setup");

            string shown = game.Send("show");
            Assert.Contains($"{Setting}/Music/Switch1/MusicOff: ", shown);
            Assert.Contains($"{Setting}/Sound/Switch2/SoundOn: ", shown);
            Assert.Contains($"{Setting}/Notification/Switch3/NotificationOff: ", shown);
            Assert.False(AudioManager.Instance.MusicStatus);
            Assert.False(ZendaRaFramework.Instance.NotificationSwitch);

            // Gold and an employed hero are changed so Clear has something to undo. After the wait
            // the scene must be HomeScene with the starting gold, hero 3 unhired, music and
            // notification back on, and the intro animation's skip button shown.
            int startGold = StrategyGameData.Instance.profile.Gold;
            StrategyGameData.Instance.profile.Gold = startGold + 500;
            StrategyGameData.Instance.characterDataArray[3].Employ = true;
            game.Send($"click {Setting}/Clear");
            game.Send("wait 3");

            Assert.Equal("HomeScene", EngineLoop.ActiveScene);
            Assert.Equal(startGold, StrategyGameData.Instance.profile.Gold);
            Assert.False(StrategyGameData.Instance.characterDataArray[3].Employ);
            Assert.True(AudioManager.Instance.MusicStatus);
            Assert.True(ZendaRaFramework.Instance.NotificationSwitch);
            Assert.Contains("[Canvas/UIAnimationView/skip]", game.Send("show"));
        }

        [Fact]
        public void ACoinPackIsNotPaidByTheStoreAndAPaidOneGivesItsFirstPurchaseBonusOnce()
        {
            using var game = new Harness();
            const string pack0 = "Canvas/ShopView/ShopViewBG/Tab_Gold/LoopScroll/content/Item_Gold(Clone)#4/button_Money";
            StrategyGameProfile profile = StrategyGameData.Instance.profile;
            int gold = profile.Gold;
            game.Home($"click {Menu}/Image_gold/Button");

            // With Store.Answer unset, the click must leave gold unchanged and open no
            // congratulation view.
            game.Send($"click {pack0}");
            Assert.Equal(gold, profile.Gold);
            Assert.DoesNotContain("Canvas/CongratulationView", game.Send("show"));

            // Only the key coin_pack0 is answered true, so only that pack's purchase goes through.
            Store.Answer = key => key == "coin_pack0";
            try
            {
                game.Send($"click {pack0}");
                Assert.Equal(gold + 120, profile.Gold);
                Assert.Contains("Canvas/CongratulationView/bg/items/item0/count: x120", game.Send("show"));

                // The profile is fetched again after Reboot and not reused. The second purchase
                // adds 60, for 180 in total against 120 the first time, so the first-purchase
                // bonus is given only once.
                game.Reboot();
                profile = StrategyGameData.Instance.profile;
                game.Home($"click {Menu}/Image_gold/Button");
                game.Send($"click {pack0}");
                Assert.Equal(gold + 180, profile.Gold);
                Assert.Contains("Canvas/CongratulationView/bg/items/item0/count: x60", game.Send("show"));
            }
            finally
            {
                Store.Answer = null;
            }
        }
    }
}
