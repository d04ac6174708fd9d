namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="SettingView"/>.
    /// </summary>
    public class SettingContext : BaseContext
    {
        public SettingContext() : base(UIManager.Instance.GetUIType("SettingView"))
        {
        }
    }
}
