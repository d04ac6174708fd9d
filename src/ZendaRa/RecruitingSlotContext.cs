/*
 * Context that opens the view registered under the "RecruitingSlotView" UI type.
 */
using UnityEngine;

namespace ZendaRa
{
    public class RecruitingSlotContext : BaseContext
    {
        public RecruitingSlotContext()
            : base(Singleton<UIManager>.Instance.GetUIType("RecruitingSlotView"))
        {
            // none
        }
    }
}
