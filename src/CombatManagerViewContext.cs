/*
 * Context that opens the UI type registered as combatmanagerview.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class CombatManagerViewContext : BaseContext
{
	public CombatManagerViewContext() : base(Singleton<UIManager>.Instance.GetUIType("combatmanagerview"))
	{
	}
}
