/*
 * Its view type is looked up from UIManager by name, so UIManager must already exist.
 */
namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="CongratulationView"/>.
    /// </summary>
    public class CongratulationContext : BaseContext
    {
        public CongratulationContext() : base(UIManager.Instance.GetUIType("CongratulationView"))
        {
        }
    }
}
