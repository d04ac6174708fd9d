/*
 * Context that opens MissionView through the UI manager's registered type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZendaRa
{
    public class MissionContext : BaseContext
    {
        public MissionContext()
            : base(Singleton<UIManager>.Instance.GetUIType("MissionView"))
        {

        }
    }
}
