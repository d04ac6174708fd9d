/*
 * Binds a context to the UI type registered as PauseView.
 */
namespace ZendaRa
{
	public class PauseContext : BaseContext
	{
		public PauseContext() : base(Singleton<UIManager>.Instance.GetUIType("PauseView")) { }
	}
}
