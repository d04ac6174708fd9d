/*
 * Context that opens the view registered as "RecruitingRefreshView" through the UIManager UI type
 * lookup.
 */
using UnityEngine;

namespace ZendaRa
{
    public class RecruitingRefreshContext : BaseContext
    {
        public RecruitingRefreshContext()
            : base(Singleton<UIManager>.Instance.GetUIType("RecruitingRefreshView"))
        {
            // none
        }
    }
}
