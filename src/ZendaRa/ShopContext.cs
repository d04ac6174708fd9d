namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="ShopView"/> on a tab: 0 the hero tab, 1 the gold tab.
    /// </summary>
    public class ShopContext : BaseContext
    {
        /// <summary>
        /// The last context constructed; ShopView reads its tab from here.
        /// </summary>
        public static ShopContext Instance;
        public int tabIndex;

        public ShopContext(int tabIndex) : base(UIManager.Instance.GetUIType("ShopView"))
        {
            Instance = this;
            this.tabIndex = tabIndex;
        }
    }
}
