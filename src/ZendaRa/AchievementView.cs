/*
 * Hosts the achievement screen. AchievementContext names its UI type for the context stack, and
 * AchievementView shows a looping vertical list with one row per configured achievement. On
 * entering, the view sets the row count and rebuilds achievementList from the config array, sorted
 * by ascending Level. The row cells read that list through the static Instance. After a claim,
 * rows call back into ScrollRectRefresh, which redraws the cells without reordering them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

namespace ZendaRa
{
    public class AchievementContext : BaseContext
    {
        public AchievementContext()
            : base(Singleton <UIManager>.Instance.GetUIType("AchievementView"))
        { }
    }

    /// <summary>
    /// 主界面——历练
    /// </summary>
    public class AchievementView : BaseView
    {
        /// <summary>
        /// Set on enable rather than in Awake and cleared on destroy; the row cells read it, so it
        /// is only valid after this view has been enabled.
        /// </summary>
        public static AchievementView Instance;
        private Button returnButton;
        private LoopVerticalScrollRect loopVerticalScrollRect;
        #region 成就
        [HideInInspector]
        public List<AchievementObject> achievementList; //成就列表
        #endregion

        private void OnEnable()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public override void InitOnce()
        {
            base.InitOnce();
            returnButton = transform.Find("return").GetComponent<Button>();
            loopVerticalScrollRect = transform.Find("bg/scrollrect").GetComponent<LoopVerticalScrollRect>();
            // Return pops this view's context off the shared ContextManager stack.
            returnButton.onClick.AddListener(delegate () {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // The row count is set before Refresh rebuilds the list that the cells read.
            Init();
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
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }


        private void Init()
        {
            loopVerticalScrollRect.totalCount = StrategyGameData.Instance.achievementConfig.achievementObjectArray.Length;
        }
        #region 成就
        /// <summary>
        /// 刷新列表
        /// </summary>
        public void Refresh()
        {
            // A fresh list holds the config's objects, so sorting reorders only this list, while
            // Level changes made through its entries reach the config.
            achievementList = new List<AchievementObject>();
            AchievementObject[] achievements = StrategyGameData.Instance.achievementConfig.achievementObjectArray;
            for (int i = 0; i < achievements.Length; i++)
            {
                achievementList.Add(achievements[i]);
            }
            // Lowest Level comes first; List.Sort is not stable, so entries with equal Level may
            // change places between refreshes.
            achievementList.Sort(delegate (AchievementObject x, AchievementObject y)
            {
                return x.Level.CompareTo(y.Level);
            }
            );

            ScrollRectRefresh();
        }

        /// <summary>
        /// 滚动列表刷新
        /// </summary>
        public void ScrollRectRefresh()
        {
            loopVerticalScrollRect.RefreshCells();
        }
        #endregion
    }




}
