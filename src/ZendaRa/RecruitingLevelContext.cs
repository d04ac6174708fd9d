/*
 * Context that opens the UI type registered as RecruitingLevelView.
 */
using UnityEngine;

namespace ZendaRa
{
    public class RecruitingLevelContext : BaseContext
    {
        public RecruitingLevelContext() : base(Singleton<UIManager>.Instance.GetUIType("RecruitingLevelView"))
        {
        }
    }
}
