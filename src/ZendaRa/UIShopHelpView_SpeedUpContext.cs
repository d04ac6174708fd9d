/*
 * Names the speed-up offer's view for the context stack; its prefab path becomes
 * View/UI/UIShopHelpView_SpeedUp.
 */
namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="UIShopHelpView_SpeedUp"/>.
    /// </summary>
    public class UIShopHelpView_SpeedUpContext : BaseContext
    {
        public UIShopHelpView_SpeedUpContext() : base(UIManager.Instance.GetUIType("UIShopHelpView_SpeedUp"))
        {
        }
    }
}
