using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class TipsPopupContext : BaseContext
    {
        /// <summary>
        /// Holds the last context constructed. TipsPopupView reads key and closeEvent from the
        /// context passed in.
        /// </summary>
        public static TipsPopupContext Instance;
        public Action closeEvent;
        public string key;
        public TipsPopupContext(string key,Action closeEvent) : base(Singleton<UIManager>.Instance.GetUIType("TipsPopupView"))
        {
            Instance = this;
            this.key = key;
            this.closeEvent = closeEvent;
        }
    }
}
