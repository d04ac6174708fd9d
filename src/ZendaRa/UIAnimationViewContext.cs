/*
 * Context that opens the UI type registered as UIAnimationView.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ZendaRa
{
    public class UIAnimationViewContext : BaseContext
    {
        public UIAnimationViewContext() : base(Singleton<UIManager>.Instance.GetUIType("UIAnimationView"))
        {

        }
    }
}
