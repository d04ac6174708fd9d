/*
 * Context that opens the UI type registered as EndlessModeView.
 */
using ZendaRa;

namespace ZendaRa
{
	public class EndlessModeContext : BaseContext
	{
		public EndlessModeContext() : base(Singleton<UIManager>.Instance.GetUIType("EndlessModeView"))
		{
		}
	}
}
