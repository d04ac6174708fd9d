/*
 * Checks the shipped data tables and the save by reading and writing StrategyGameData.Instance and
 * ZendaRaData.Instance after a Harness boot. The table test walks stages, opponents, heroes,
 * skills, achievements, skill replacements, recruit tables and store products. It checks each id
 * or index that one table uses against the table it points into. The recruit tests call new
 * Recruit().GetCandidateList() on the booted data, one of them after rewriting the primary pool's
 * odds in memory. The persistence tests change values, call game.Reboot() and then read
 * StrategyGameData.Instance afresh.
 */
using System.Linq;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// Rules of the game data the jobs rest on: the shipped tables fit the code that indexes them, and the
    /// save (profile, purchase flags, ad counts, levels) survives a restart.
    /// </summary>
    public class DataRulesTests
    {
        [Fact]
        public void TablesFitTheirIndexers()
        {
            using var game = new Harness();
            var data = StrategyGameData.Instance;
            // Endless caps at day 220 and then reads day + 1.
            Assert.True(data.stageConfig.opponentConfigArray.Length >= 222);
            foreach (var team in data.stageConfig.opponentConfigArray.SelectMany(s => s.teamArray))
            {
                // Every id in a wave exists among the opponents; a boosId of −1 means no boss, and
                // any other value must be in that same wave.
                Assert.All(team.oneBatchTeam, id => Assert.Contains(data.opponentDataArray, o => o.id == id));
                Assert.True(team.boosId == -1 || team.oneBatchTeam.Contains(team.boosId));
            }
            for (int i = 0; i < data.characterDataArray.Length; i++)
            {
                var hero = data.characterDataArray[i];
                // A hero's id equals its index in the array.
                Assert.Equal(i, hero.id);
                Assert.InRange(hero.ManualAttackID, 0, data.attackDataArray.Length - 1);
                Assert.InRange(hero.NormalAttackID, 0, data.attackDataArray.Length - 1);
                // Slots holding −1 are empty and skipped; the others map to their skill's group,
                // and no two slots may share a group.
                var groups = new[] { hero.Skill0, hero.Skill1, hero.Skill2, hero.Skill3 }.Where(s => s != -1)
                    .Select(s => data.skillArray[s].groupId).ToList();
                Assert.Equal(groups.Count, groups.Distinct().Count());
            }
            // skillArray is indexed by skillId.
            Assert.All(Enumerable.Range(0, data.skillArray.Length), i => Assert.Equal(i, data.skillArray[i].skillId));
            // The first ten achievements sit at the index of their AchievementType, as the
            // Achievement helper in FightAndShopJobsTests expects.
            Assert.All(Enumerable.Range(0, 10), i => Assert.Equal((AchievementType)i, data.achievementConfig.achievementObjectArray[i].aType));
            // The first five skill-replace entries sit at the index of their HeroLevel.
            Assert.All(Enumerable.Range(0, 5), i => Assert.Equal((HeroLevel)i, data.skillReplaceConfig.skillReplaceDataArray[i].heroLevel));
            // 11 entries each, for recruit levels 0 to 10; CandidatesComeFromThePoolsOfFreeHeroes
            // reads index 10.
            Assert.Equal(11, data.recruitConfig.recruitLevelToMaxCountArray.Length);
            Assert.Equal(11, data.recruitConfig.recruitLevelUpProduct.Length);
            // No two store products share a productType.
            Assert.Equal(ZendaRaData.Instance.iapProductArray.Length,
                ZendaRaData.Instance.iapProductArray.Select(p => p.productType).Distinct().Count());
        }

        [Fact]
        public void ExpLevelsUpByTheTableAndPersists()
        {
            using var game = new Harness();
            var hero = StrategyGameData.Instance.characterDataArray[1];
            float blood = hero.MaxBlood;
            // There must be exactly one level-up reward row per heroType; Single fails otherwise.
            var reward = StrategyGameData.Instance.levelUpConfig.levelUpRewardArray.Single(r => r.heroType == hero.heroType);

            // The day-1 stage pays exactly the exp of one level.
            hero.Exp += StrategyGameData.Instance.stageConfig.opponentConfigArray[0].expReward;

            Assert.Equal(1, hero.Level);
            // MaxBlood grows by the row's blood entry at the index of the hero's type.
            Assert.Equal(blood + reward.blood[(int)hero.heroType], hero.MaxBlood);
            game.Reboot();
            // Read from the reloaded array after Reboot.
            Assert.Equal(1, StrategyGameData.Instance.characterDataArray[1].Level);
        }

        [Fact]
        public void CandidatesComeFromThePoolsOfFreeHeroes()
        {
            using var game = new Harness();
            var data = StrategyGameData.Instance;
            // 10 is the last index of the 11-entry recruit tables.
            data.profile.RecruitLevel = 10;

            var list = new Recruit().GetCandidateList();

            // The list holds the level's maximum count of places; places holding −1 are empty and
            // are left out of the checks below.
            Assert.Equal(data.recruitConfig.recruitLevelToMaxCountArray[10], list.Count);
            var ids = list.Where(id => id != -1).ToList();
            Assert.NotEmpty(ids);
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // Candidates are heroes not yet employed, each from some recruit pool.
            Assert.All(ids, id => Assert.False(data.characterDataArray[id].Employ));
            Assert.All(ids, id => Assert.NotEqual(RecruitPoolType.NONE, data.characterDataArray[id].recruitPoolType));
        }

        [Fact]
        public void AnEmptyRolledTierFallsToTheNextTierOfThatPool()
        {
            using var game = new Harness();
            var data = StrategyGameData.Instance;
            var odds = data.recruitConfig.primaryPoolChanceArray[0];
            // Every roll goes to the primary pool, and within it all the weight goes to the fifth
            // level.
            odds.poolChance = 1f;
            odds.levelChanceArray = new[] { 0f, 0f, 0f, 0f, 1f };

            var list = new Recruit().GetCandidateList();

            // No primary hero is of level 4: the draws wrap to level 0 (two free heroes), then to level 1.
            Assert.Equal(new[] { HeroLevel.Level0, HeroLevel.Level0, HeroLevel.Level1 },
                list.Select(id => data.characterDataArray[id].heroLevel));
            // Every candidate still comes from the primary pool.
            Assert.All(list, id => Assert.Equal(RecruitPoolType.PRIMARY_POOL, data.characterDataArray[id].recruitPoolType));
        }

        [Fact]
        public void TheBoughtChanceProductRaisesTheTopTierAfterARestart()
        {
            using var game = new Harness();
            // Cloned so the before values stay fixed if the same array is edited in place.
            float[] before = (float[])StrategyGameData.Instance.recruitConfig.primaryPoolChanceArray[0].levelChanceArray.Clone();
            StrategyGameData.Instance.recruitConfig.BuyIncreaseChanceProduct = true;

            game.Reboot();

            float[] after = StrategyGameData.Instance.recruitConfig.primaryPoolChanceArray[0].levelChanceArray;
            // Level 4 is tripled plus 0.02, and level 0 gives up what level 4 gains, 2 × before[4]
            // + 0.02. From 0.01 and 0.5, the values after are 0.05 and 0.46.
            Assert.Equal(before[4] * 3 + 0.02f, after[4], 4);
            Assert.Equal(before[0] - before[4] * 2 - 0.02f, after[0], 4);
        }

        [Fact]
        public void ASkillGroupIsOfferedOnlyForTheSlotThatHoldsIt()
        {
            using var game = new Harness();
            var skills = StrategyGameData.Instance.skillArray;
            var hero = StrategyGameData.Instance.characterDataArray[1];
            // The group of the hero's first skill.
            int held = skills[hero.Skill0].groupId;
            var replace = new SkillReplace();

            // With −1 no held skill is being replaced, so the held group is not offered.
            replace.RefreshSkillReplaceList(hero, -1);
            Assert.NotEmpty(replace.SkillReplaceIdList);
            Assert.DoesNotContain(replace.SkillReplaceIdList, id => skills[id].groupId == held);

            // Replacing Skill0 itself makes its group offerable again.
            replace.RefreshSkillReplaceList(hero, hero.Skill0);
            Assert.Contains(replace.SkillReplaceIdList, id => skills[id].groupId == held);
        }

        [Fact]
        public void SaveSurvivesARestart()
        {
            using var game = new Harness();
            var data = StrategyGameData.Instance;
            int events = 0;
            data.profile.AdsFinishedEvent += () => events++;
            data.profile.Gold += 7;
            // Gold is read back after the add, so the check holds whatever the setter stores.
            int gold = data.profile.Gold;
            data.profile.MissionDay = 3;
            data.profile.AdsCount++;
            data.profile.CurrentPlayerTeam = new[] { 1, -1, 0, -1 };
            data.iapConfig.HaveGameSpeedUpX2 = true;
            data.recruitConfig.recruitLevelUpProduct[2].AdsFinished = 2;
            // Exactly one of these changes raised AdsFinishedEvent.
            Assert.Equal(1, events);

            game.Reboot();

            data = StrategyGameData.Instance;
            Assert.Equal(gold, data.profile.Gold);
            Assert.Equal(3, data.profile.MissionDay);
            Assert.Equal(1, data.profile.AdsCount);
            Assert.Equal(new[] { 1, -1, 0, -1 }, data.profile.CurrentPlayerTeam);
            Assert.True(data.iapConfig.HaveGameSpeedUpX2);
            // A flag that was never set stays false, and a product left untouched keeps 0 ads.
            Assert.False(data.iapConfig.HaveNewRecruitSameEXP);
            Assert.Equal(2, data.recruitConfig.recruitLevelUpProduct[2].AdsFinished);
            Assert.Equal(0, data.recruitConfig.recruitLevelUpProduct[3].AdsFinished);
        }
    }
}
