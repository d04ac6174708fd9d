/*
 * Names the BountyMissionView UI type so the bounty screen can be pushed onto the context stack.
 */
using ZendaRa;
using UnityEngine;
namespace ZendaRa
{
    public class BountyMissionContext : BaseContext
    {
        public BountyMissionContext()
            :base(Singleton<UIManager>.Instance.GetUIType("BountyMissionView"))
        {}
    }
}
