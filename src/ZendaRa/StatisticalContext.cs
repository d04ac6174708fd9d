/*
 * Binds a context to the UI type registered as StatisticalView.
 */
namespace ZendaRa
{
	public class StatisticalContext : BaseContext
	{
		public StatisticalContext() : base(Singleton<UIManager>.Instance.GetUIType("StatisticalView")) { }
	}
}
