/*
 * The endless-mode reward context; its view type is looked up from UIManager by name when it is
 * constructed.
 */
namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="CongratulationView_Endless"/>.
    /// </summary>
    public class CongratulationContext_Endless : BaseContext
    {
        public CongratulationContext_Endless() : base(UIManager.Instance.GetUIType("CongratulationView_Endless"))
        {
        }
    }
}
