/*
 * Context that opens the view registered under UI type "HelpPopupView"; it carries no data.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="HelpPopupView"/>
    /// </summary>
    public class HelpPopupContext : BaseContext
    {
        public HelpPopupContext() : base(UIManager.Instance.GetUIType("HelpPopupView"))
        {
        }
    }
}
