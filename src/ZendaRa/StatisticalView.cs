/*
 * Builds a post-battle statistics screen: one row per character showing survival time, damage
 * dealt and damage taken, each damage figure also as a percentage of the team total. Awake caches
 * the child controls; Start wires the quit button and builds the rows. Row data comes from
 * StrategyGameData's statistical config and is read in two passes: first for team totals and
 * maxima, then to spawn and fill the rows. The view is shown and hidden through the context
 * manager's enter and exit calls.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZendaRa {
    //数据统计界面
    public class StatisticalView : BaseView {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null whenever no instance of this view
        /// is alive.
        /// </summary>
        public static StatisticalView Instance;

        private Button quit;//退出按钮
        private Transform linearLayout;

        public Sprite[] boxSprites;//箱子图片集合

        private List<StatisticalData> statisticalData;

        private int totalFightTime;//总战斗时间
        private int totalOutput;//团队总输出
        private int totalSuffer;//团队总承受伤害

        public int maxTime;//最长生存时间
        public int maxOutput;//最大输出
        public int maxSuffer;//最大承受伤害

        public string statisticalItemPath = "View/FightScene/StatisticalItem";

        static UnityAction vc;

        void Init() {
            quit = transform.Find("Quit").GetComponent<Button>();
            linearLayout = transform.Find("BG/LinearLayout");

            // Replaces any sprites assigned in the inspector with the shared quality box set.
            boxSprites = ZendaRaData.Instance.UISpriteArray.qualityBoxArray;
        }

        void RegistButton() {
            quit.onClick.AddListener(() => {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Leaves the screen by popping the context stack, which ends up calling OnExit
                // here.
                Singleton<ContextManager>.Instance.Pop();
            });
        }

        void Awake() {
            Instance = this;
            Init();
        }

        // Use this for initialization
        void Start() {
            RegistButton();
            GetStatisticalData();
        }

        private void OnDestroy() {
            Instance = null;
        }

        /// <summary>
        /// The totals are added to with += and never reset, so this is run once, from Start.
        /// </summary>
        void GetStatisticalData() {
            statisticalData = StrategyGameData.Instance.statisticalDataConfig.statisticalData;
            totalFightTime = StrategyGameData.Instance.statisticalDataConfig.totalFightTime;

            // First pass: the totals and maxima must be complete before the second pass can
            // compute percentages or hand out medals.
            for (int i = 0; i < statisticalData.Count; i++) {
                totalOutput += statisticalData[i].totalOutput;
                totalSuffer += statisticalData[i].totalSuffer;

                if (statisticalData[i].survivalTime >= maxTime) {
                    maxTime = statisticalData[i].survivalTime;
                }

                if (statisticalData[i].totalOutput >= maxOutput) {
                    maxOutput = statisticalData[i].totalOutput;
                }

                if (statisticalData[i].totalSuffer >= maxSuffer) {
                    maxSuffer = statisticalData[i].totalSuffer;
                }
            }

            GameObject itemPrefab = Resources.Load(statisticalItemPath) as GameObject;
            int outputPercentSum = 0;
            int sufferPercentSum = 0;

            // Second pass: every row except the last shows its rounded share, and the last row
            // gets 100 minus the sum of the earlier shares so each column adds up to 100. Example:
            // outputs 1, 1, 1 give 33, 33 and then 100 - 66 = 34.
            for (int i = 0; i < statisticalData.Count; i++) {
                GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
                // SetParent keeps world scale by default, so the local scale is set back to one
                // under the layout.
                item.transform.SetParent(linearLayout);
                item.transform.localScale = Vector3.one;

                if (i < statisticalData.Count - 1) {
                    item.GetComponent<StatisticalItem>().Init(statisticalData[i].characterId,
                        statisticalData[i].survivalTime,
                        statisticalData[i].totalOutput,
                        (int)Mathf.Round((float)statisticalData[i].totalOutput / ((float)totalOutput + 0.00001f) * 100.0f),
                        statisticalData[i].totalSuffer,
                        (int)Mathf.Round((float)statisticalData[i].totalSuffer / ((float)totalSuffer + 0.00001f) * 100.0f));
                    outputPercentSum += (int)Mathf.Round((float)statisticalData[i].totalOutput / ((float)totalOutput + 0.00001f) * 100.0f);
                    sufferPercentSum += (int)Mathf.Round((float)statisticalData[i].totalSuffer / ((float)totalSuffer + 0.00001f) * 100.0f);
                } else {
                    // When the earlier shares sum to zero and this last row also has nothing, it
                    // shows 0 rather than a leftover 100.
                    if (outputPercentSum <= 0 && statisticalData[i].totalOutput <= 0) {
                        item.GetComponent<StatisticalItem>().Init(statisticalData[i].characterId,
                        statisticalData[i].survivalTime,
                        statisticalData[i].totalOutput,
                        0,
                        statisticalData[i].totalSuffer,
                        sufferPercentSum <= 0 && statisticalData[i].totalSuffer <= 0 ? 0 : 100 - sufferPercentSum);
                    } else if (sufferPercentSum <= 0 && statisticalData[i].totalSuffer <= 0) {
                        item.GetComponent<StatisticalItem>().Init(statisticalData[i].characterId,
                        statisticalData[i].survivalTime,
                        statisticalData[i].totalOutput,
                        100 - outputPercentSum,
                        statisticalData[i].totalSuffer,
                        0);
                    } else {
                        item.GetComponent<StatisticalItem>().Init(statisticalData[i].characterId,
                        statisticalData[i].survivalTime,
                        statisticalData[i].totalOutput,
                        100 - outputPercentSum,
                        statisticalData[i].totalSuffer,
                        100 - sufferPercentSum);
                    }
                }

                // Exact equality with the maximum means tied characters each receive the medal.
                if (statisticalData[i].totalOutput == maxOutput) {
                    item.GetComponent<StatisticalItem>().AddMedal_Output();
                }

                if (statisticalData[i].totalSuffer == maxSuffer) {
                    item.GetComponent<StatisticalItem>().AddMedal_Suffer();
                }
            }
        }

        public override void OnEnter(BaseContext context) {
            base.OnEnter(context);
            // Entering the context makes the view visible; OnExit hides it again instead of
            // destroying it.
            this.gameObject.SetActive(true);

        }

        public override void OnExit(BaseContext context) {
            base.OnExit(context);
            this.gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context) {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context) {
            base.OnResume(context);
        }
    }
}
