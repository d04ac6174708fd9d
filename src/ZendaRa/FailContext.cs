namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="FailView"/>.
    /// </summary>
    public class FailContext : BaseContext
    {
        public FailContext() : base(UIManager.Instance.GetUIType("FailView"))
        {
        }
    }
}
