/*
 * Context that opens the UI type registered as "FightView".
 */
namespace ZendaRa
{
	public class FightContext : BaseContext
	{
		public FightContext() : base(Singleton<UIManager>.Instance.GetUIType ("FightView"))
		{
		}
	}
}
