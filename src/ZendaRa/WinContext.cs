/*
 * Binds a context to the UI type registered as WinView.
 */
namespace ZendaRa
{
	public class WinContext : BaseContext
	{
		public WinContext() : base(Singleton<UIManager>.Instance.GetUIType("WinView")) { }
	}
}
