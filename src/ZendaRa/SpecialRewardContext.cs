/*
 * Context that opens the UI registered as SpecialRewardView.
 */
using UnityEngine;

namespace ZendaRa 
{
	public class SpecialRewardContext : BaseContext 
	{
		public SpecialRewardContext(): base(Singleton<UIManager>.Instance.GetUIType("SpecialRewardView")) { }
	}
}
