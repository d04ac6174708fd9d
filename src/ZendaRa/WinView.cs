/*
 * Runs the victory screen after a battle, doing all setup in Awake, so the outcome is applied when
 * Unity first wakes the component. Awake sizes the MVP panel and result background for the screen
 * aspect and takes the fight time as the longest survival time. It then calls SaveData to pay
 * gold, silver and experience, raise achievement counters and, for bounty runs, draw the next
 * bounty stage. Next it fills the reward labels, wires the quit and statistics buttons, and starts
 * the PlayView coroutine that reveals the results and awards up to three stars. Finally it spawns
 * a stripped copy of the top-damage character as a looping idle portrait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using ZendaRa;

namespace ZendaRa
{
    public class WinView : BaseView
    {
        public static WinView Instance;
        private Button quit;
        private GameObject MVP;
        private Image MVPPhoto;
        private Button statistical;
        private GameObject star1;
        private GameObject star2;
        private GameObject star3;

        private Text time;

        private Text gold;
        private Text silver;
        private Text exp;
        private GameObject goldIcon;
        private GameObject silverIcon;
        private GameObject expIcon;
        private Transform linearLayout;
        private Text access1;
        private Text access2;
        private Text access3;
        private GameObject staticStar1;
        private GameObject staticStar2;
        private GameObject staticStar3;
        private Transform BG;
        private Transform starPanel;

        private int goldReward;
        private int silverReward;
        private int expReward;
        /// <summary>
        /// Copied from the profile's MissionDay in SaveData; the bounty rewards and labels are
        /// computed from it, so SaveData must run before the labels are filled.
        /// </summary>
        private int missionDay; //当前关卡
        /// <summary>
        /// Longest survivalTime among the statistics entries, measured in the same unit as the
        /// second star's limit of 120.
        /// </summary>
        private int fightTime;

        /// <summary>
        /// Colour for a condition that was met; gray marks one that was not.
        /// </summary>
        private Color yellow = new Color32 (255, 239, 197, 255);
        private Color gray = new Color32 (126, 100, 67, 255);

        private List<StatisticalData> statisticalData;
        private List<Character> playerTeam;

        /// <summary>
        /// Resources path of the per-character result item that ShowItem instantiates.
        /// </summary>
        private string characterItem_winPath = "View/FightScene/CharacterItem_win";
        public Sprite[] box;

        void Awake ()
        {
            Instance = this;
            quit = transform.Find ("Quit").GetComponent<Button> ();
            MVP = transform.Find ("MVP").gameObject;
            MVPPhoto = transform.Find ("MVP/Photo").GetComponent<Image> ();
            statistical = transform.Find ("MVP/Statistical").GetComponent<Button> ();
            star1 = transform.Find ("StarPanel/Star1").gameObject;
            star2 = transform.Find ("StarPanel/Star2").gameObject;
            star3 = transform.Find ("StarPanel/Star3").gameObject;
            staticStar1 = transform.Find ("StarPanel/StaticStar1").gameObject;
            staticStar2 = transform.Find ("StarPanel/StaticStar2").gameObject;
            staticStar3 = transform.Find ("StarPanel/StaticStar3").gameObject;

            time = transform.Find ("BG/Time").GetComponent<Text> ();
            gold = transform.Find ("BG/Gold/Gold").GetComponent<Text> ();
            silver = transform.Find ("BG/Silver/Silver").GetComponent<Text> ();
            exp = transform.Find ("BG/Exp/Exp").GetComponent<Text> ();

            goldIcon = transform.Find ("BG/Gold").gameObject;
            silverIcon = transform.Find ("BG/Silver").gameObject;
            expIcon = transform.Find ("BG/Exp").gameObject;

            linearLayout = transform.Find ("BG/LinearLayout");

            access1 = transform.Find ("BG/BattleAccess/Access1").GetComponent<Text> ();
            access2 = transform.Find ("BG/BattleAccess/Access2").GetComponent<Text> ();
            access3 = transform.Find ("BG/BattleAccess/Access3").GetComponent<Text> ();
            BG = transform.Find ("BG");
            starPanel = transform.Find ("StarPanel");

            // The MVP scale and position and the background width change linearly with
            // DeviceAspect. At 1.78 they are 1, (256, 235) and 795; at 1.33 they drop to 0.85,
            // (156, 164) and 710. Other aspects extrapolate along the same line.
            float mvpScale = 1 - 0.15f * (1.78f - Utility.DeviceAspect) / 0.45f; //MVP缩放值

            MVP.transform.localScale = new Vector3 (mvpScale, mvpScale, 1);

            float mvpPosX = 256 - 100 * (1.78f - Utility.DeviceAspect) / 0.45f;
            float mvpPosY = 235 - 71 * (1.78f - Utility.DeviceAspect) / 0.45f;
            // This sets the world position, not the local one.
            MVP.transform.position = new Vector2 (mvpPosX, mvpPosY);

            float resultBGWidth = 795 - 85 * (1.78f - Utility.DeviceAspect) / 0.45f;
            BG.GetComponent<RectTransform> ().sizeDelta = new Vector2 (resultBGWidth, 461);

            playerTeam = CharacterLoader.Instance.PlayerTeamList;
            statisticalData = StrategyGameData.Instance.statisticalDataConfig.statisticalData;
            box = ZendaRaData.Instance.UISpriteArray.qualityBoxArray;

            fightTime = StrategyGameData.Instance.statisticalDataConfig.totalFightTime;
            // Only the maximum survival time is kept: survival times of 40, 95 and 70 give a
            // fightTime of 95. statisticalData must have at least one entry.
            fightTime = statisticalData[0].survivalTime;
            for (int i = 0; i < statisticalData.Count - 1; i++) {
                if (statisticalData[i + 1].survivalTime > fightTime) {
                    fightTime = statisticalData[i + 1].survivalTime;
                }
            }
            // SaveData sets missionDay and the reward fields used by the labels below, so it has
            // to come first.
            SaveData ();
            // Everything PlayView reveals starts hidden, including the quit button, which appears
            // only at the end of the sequence.
            MVP.SetActive (false);
            star1.SetActive (false);
            star2.SetActive (false);
            star3.SetActive (false);
            staticStar1.SetActive (false);
            staticStar2.SetActive (false);
            staticStar3.SetActive (false);
            time.gameObject.SetActive (false);
            goldIcon.SetActive (false);
            silverIcon.SetActive (false);
            expIcon.SetActive (false);
            access1.gameObject.SetActive (false);
            access2.gameObject.SetActive (false);
            access3.gameObject.SetActive (false);
            quit.gameObject.SetActive (false);
            // The main-story stage's rewards come from the stage table filled in by
            // SaveData.
            if (StrategyGameData.Instance.missionConfig.currentGameMode == GameMode.MAIN_MISSION) {
                // Substring(3) drops the first three characters of the formatted time.
                time.text = Utility.GetFormatTime (fightTime).Substring (3);
                gold.text = goldReward + string.Empty;
                silver.text = silverReward + string.Empty;
                exp.text = expReward + string.Empty;
            } else if (StrategyGameData.Instance.missionConfig.currentGameMode == GameMode.FOR_GOLD) {
                time.text = Utility.GetFormatTime (fightTime).Substring (3);
                gold.text = 0 + string.Empty;
                switch (StrategyGameData.Instance.missionConfig.difficulty) {
                    case BountyDifficulty.EASY:
                        silver.text = (int)(60 + missionDay * 1f) + string.Empty;
                        break;
                    case BountyDifficulty.NORMAL:
                        silver.text = (int)(60 + missionDay * 1.5f) + string.Empty;
                        break;
                    case BountyDifficulty.HARD:
                        silver.text = (int)(60 + missionDay * 2f) + string.Empty;
                        break;
                    default:
                        break;
                }
                exp.text = (100 + missionDay * 10) + string.Empty;
            }

            quit.onClick.AddListener (delegate () {
                AudioManager.Instance.PlayTone (ToneType.UI_Click);
                // Stopping by name works because the coroutine was started with the string
                // overload; the handler then records which home view to show and loads the home
                // scene.
                StopCoroutine ("PlayView");
                HomeSceneManager.viewType = PushViewType.CombatView;
                SMSceneManager.Instance.LoadScreen (SceneType.HOMESCENE);
            });
            statistical.onClick.AddListener (delegate () {
                AudioManager.Instance.PlayTone (ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push (new StatisticalContext ());
            });
            StartCoroutine ("PlayView");

            // The MVP is the first entry with the highest totalOutput; a later tie does not
            // replace it because the comparison is strict.
            int mvpIndex = 0;
            for (int i = 0; i < statisticalData.Count - 1; i++) {
                if (statisticalData[i + 1].totalOutput > statisticalData[mvpIndex].totalOutput) {
                    mvpIndex = i + 1;
                }
            }
            // characterId indexes characterDataArray to find the prefab's resource path.
            GameObject playerPrefab = Resources.Load (StrategyGameData.Instance.characterDataArray[statisticalData[mvpIndex].characterId].resourcePath) as GameObject;
            GameObject chara = GameObject.Instantiate (playerPrefab, Vector3.zero, Quaternion.identity);
            SkeletonAnimation charaAnimation = chara.GetComponentInChildren<SkeletonAnimation> ();
            // The character mesh is moved to the UI sorting layer at order 10.
            chara.GetComponentInChildren<MeshRenderer> ().sortingLayerName = "UI";
            chara.GetComponentInChildren<MeshRenderer> ().sortingOrder = 10;
            // Removing these gameplay and collision components leaves the Spine rendering as a
            // display-only copy; Destroy takes effect at the end of the frame, not immediately.
            Destroy (chara.GetComponent<Character> ());
            Destroy (chara.GetComponent<BasicAttacks> ());
            Destroy (chara.GetComponent<GroundMovement> ());
            Destroy (chara.GetComponent<SpecialMovement> ());
            Destroy (chara.transform.GetChild (0).GetComponent<CharacterHurtBox> ());
            Destroy (chara.transform.GetChild (0).GetComponent<BoxCollider2D> ());
            Destroy (charaAnimation.transform.GetComponent<UnitySpriteDirectionFacer> ());
            Destroy (charaAnimation.transform.GetComponent<AnimationBridge> ());
            charaAnimation.loop = true;
            charaAnimation.AnimationName = "IDLE";
            // Parenting to the MVP photo makes the scale and position below relative to it.
            chara.transform.parent = MVPPhoto.transform;
            chara.transform.localScale = new Vector3 (150, 150, 1);
            chara.transform.localPosition = new Vector3 (0, -180, 0);
        }

        void OnDestroy ()
        {
            Instance = null;
        }

        void ShowItem ()
        {

            GameObject itemPrefab = Resources.Load (characterItem_winPath) as GameObject;
            // Teams of two or fewer get a fixed layout size instead of the one set in the scene.
            if (playerTeam.Count <= 2) {
                linearLayout.GetComponent<RectTransform> ().sizeDelta = new Vector2 (-450, 200);
            }
            for (int i = 0; i < playerTeam.Count; i++) {
                GameObject item = GameObject.Instantiate (itemPrefab, Vector3.zero, Quaternion.identity);
                // SetParent keeps the world transform, so the scale is reset to one after
                // reparenting.
                item.transform.SetParent (linearLayout);
                item.transform.localScale = Vector3.one;
                // Each item receives the experience reward that SaveData has already added to the
                // character.
                item.GetComponent<CharacterItem_win> ().Init (playerTeam[i].CharacterData, expReward);

            }
        }

        /// <summary>
        /// Each call adds the rewards again, so it must run once per victory; Awake is its only
        /// caller here. In the main mode the profile's MissionDay must be at least 1, or the stage
        /// lookup indexes -1.
        /// </summary>
        private void SaveData ()
        {
            StrategyGameProfile profile = StrategyGameData.Instance.profile;
            missionDay = StrategyGameData.Instance.profile.MissionDay;
            //主线
            if (StrategyGameData.Instance.missionConfig.currentGameMode == GameMode.MAIN_MISSION) {
                // FightSceneManager.SaveData has already advanced MissionDay, so the stage fought
                // is the entry before it.
                OpponentTeamConfigOneDay opponentConfig = StrategyGameData.Instance.stageConfig.opponentConfigArray[missionDay - 1];
                goldReward = opponentConfig.goldReward;
                silverReward = opponentConfig.SilverReward;
                expReward = opponentConfig.expReward;
                profile.Gold += goldReward;
                profile.Sliver += silverReward;
                // Experience goes to every team member, dead or alive.
                for (int i = 0; i < playerTeam.Count; i++) {
                    playerTeam[i].CharacterData.Exp += expReward;
                }
                AchievementObject[] achievementObjectArray = StrategyGameData.Instance.achievementConfig.achievementObjectArray;
                // Every achievement entry of type Clearance gets one more completion, not only the
                // first match.
                for (int i = 0; i < achievementObjectArray.Length; i++) {
                    if (achievementObjectArray[i].aType == AchievementType.Clearance) {
                        achievementObjectArray[i].AchieveCount++;
                        Debug.Log("成就：战无不胜（主线通关数）+1");
                    }
                }
            } else if (StrategyGameData.Instance.missionConfig.currentGameMode == GameMode.FOR_GOLD) //赏金关
            {
                // Experience is 100 plus 10 per mission day. Silver grows by 1, 1.5 or 2 per day
                // depending on difficulty, with the NORMAL rate truncated to an int. A difficulty
                // outside the three cases pays no silver and draws no stage.
                expReward = 100 + missionDay * 10;
                switch (StrategyGameData.Instance.missionConfig.difficulty) {
                    case BountyDifficulty.EASY:
                        // The next bounty stage for this difficulty is drawn now and stored in
                        // missionConfig.
                        StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Easy = GetGoldModelRangeCheckpoint (BountyDifficulty.EASY);
                        profile.Sliver += 60 + missionDay * 1;
                        silverReward = 60 + missionDay * 1;
                        break;
                    case BountyDifficulty.NORMAL:
                        StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Normal = GetGoldModelRangeCheckpoint (BountyDifficulty.NORMAL);
                        Debug.Log ("下一次赏金关卡：" + StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Normal);
                        profile.Sliver += (int)(60 + missionDay * 1.5f);
                        silverReward = (int)(60 + missionDay * 1.5f);
                        break;
                    case BountyDifficulty.HARD:
                        StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Hard = GetGoldModelRangeCheckpoint (BountyDifficulty.HARD);
                        Debug.Log ("下一次赏金关卡：" + StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Hard);
                        profile.Sliver += 60 + missionDay * 2;
                        silverReward = 60 + missionDay * 2;
                        break;
                }
                for (int i = 0; i < playerTeam.Count; i++) {
                    playerTeam[i].CharacterData.Exp += 100 + missionDay * 10;
                }
                AchievementObject[] achievementObjectArray = StrategyGameData.Instance.achievementConfig.achievementObjectArray;
                for (int i = 0; i < achievementObjectArray.Length; i++) {
                    // As in the main mode, every matching entry is incremented.
                    if (achievementObjectArray[i].aType == AchievementType.BountyHunter) {
                        achievementObjectArray[i].AchieveCount++;
                        Debug.Log("成就：赏金猎人（赏金通关数）+1");
                    }
                }
            }
        }

        /// <summary>
        /// Reveals the results in a timed sequence of 3.8 seconds plus three single-frame waits;
        /// WaitForSeconds runs on scaled time, so the sequence stalls while Time.timeScale is zero.
        /// </summary>
        IEnumerator PlayView ()
        {
            time.gameObject.SetActive (true);
            goldIcon.SetActive (true);
            silverIcon.SetActive (true);
            expIcon.SetActive (true);
            AudioManager.Instance.PlayTone (ToneType.UI_Victory);
            yield return new WaitForSeconds(0.8f);
            ShowItem ();
            yield return new WaitForSeconds(1f);
            access1.gameObject.SetActive (true);
            yield return null;
            access1.color = yellow;
            // The first star is always awarded.
            star1.SetActive (true);
            AudioManager.Instance.PlayTone (ToneType.PassiveSkill_Negative);
            yield return new WaitForSeconds(0.6f);
            staticStar1.SetActive (true);
            access2.gameObject.SetActive (true);
            yield return null;
            // The second star needs a fightTime of at most 120, so 95 earns it and 121 does not.
            if (fightTime <= 120) {
                access2.color = yellow;
                star2.SetActive (true);
                AudioManager.Instance.PlayTone (ToneType.PassiveSkill_Negative);
            } else {
                access2.color = gray;
            }
            yield return new WaitForSeconds(0.6f);
            // A static star appears only if its matching star was lit, which is read back from
            // that star's active state.
            if(star2.activeSelf){
            	staticStar2.SetActive (true);
            }
            access3.gameObject.SetActive (true);
            yield return null;
            // The third star needs at most two team members in the DEAD state.
            int deadCount = 0;
            for (int i = 0; i < playerTeam.Count; i++) {
                if (playerTeam[i].State == CharacterState.DEAD)
                    deadCount++;
            }
            if (deadCount <= 2) {
                access3.color = yellow;
                star3.SetActive (true);
                AudioManager.Instance.PlayTone (ToneType.PassiveSkill_Negative);
            } else {
                access3.color = gray;
            }
            yield return new WaitForSeconds(0.8f);
            if (star3.activeSelf){
            	staticStar3.SetActive (true);
            }
            MVP.SetActive (true);
            quit.gameObject.SetActive (true);
            StopCoroutine ("PlayView");
        }

        public override void OnEnter (BaseContext context)
        {
            base.OnEnter (context);
            gameObject.SetActive (true);
            Singleton<TimeManager>.Instance.UnPause (1f);
        }

        public override void OnExit (BaseContext context)
        {
            base.OnExit (context);
            gameObject.SetActive (false);
        }

        public override void OnPause (BaseContext context)
        {
            base.OnPause (context);
            gameObject.SetActive (false);
            // Pausing hides the animated stars but leaves their static copies as they are.
            star1.SetActive (false);
            star2.SetActive (false);
            star3.SetActive (false);
        }

        public override void OnResume (BaseContext context)
        {
            base.OnResume (context);
            gameObject.SetActive (true);
        }

        /// <summary>
        /// 获取赏金模式下关卡索引（从0开始）
        /// </summary>
        private int GetGoldModelRangeCheckpoint (BountyDifficulty difficulty)
        {
            if (difficulty == BountyDifficulty.HARD) {
                StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Hard = RangeCeckpointByHard ();
                return StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Hard;
            } else if (difficulty == BountyDifficulty.NORMAL) {
                StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Normal = RangeCheckpoint ();
                return StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Normal;
            } else {
                StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Easy = RangeCheckpoint ();
                return StrategyGameData.Instance.missionConfig.forGoldModeAsMissionDay_Easy;
            }
        }
        /// <summary>
        /// 难度简单和中获取关卡依据普通Boss关在总关卡
        /// </summary>
        private int RangeCheckpoint ()
        {
            // Random.Range with int arguments excludes the upper bound, so index runs from 1 to
            // MissionDay. With MissionDay 12 the result is 0 to 8 or 10 to 11, after 10 is
            // redrawn. If MissionDay is 0 or less, the range collapses to its minimum and the
            // result is 0.
            int index = UnityEngine.Random.Range (0, StrategyGameData.Instance.profile.MissionDay) + 1;
            // Every tenth stage is redrawn by recursion, which always ends because index 1 is
            // never rejected.
            if (index % 10 == 0) {
                index = RangeCheckpoint ();
            }
            return index - 1;
        }
        /// <summary>
        /// 困难难度关卡从Boss关卡中获取
        /// </summary>
        private int RangeCeckpointByHard ()
        {
            // Hard bounties draw from boss stages up to MissionDay, so with MissionDay 35 (three
            // bosses) the result is 9, 19 or 29.
            int bossCount = StrategyGameData.Instance.profile.MissionDay / 10;
            // When MissionDay is below 10, bossCount is 0, Random.Range(1, 1) returns 1, and the
            // result is still 9.
            return UnityEngine.Random.Range (1, bossCount + 1) * 10 - 1;
        }
    }
}
