namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="ShopHelpView"/> for one product.
    /// </summary>
    public class ShopHelpContext : BaseContext
    {
        public IapProduct product;

        public ShopHelpContext(IapProduct product) : base(UIManager.Instance.GetUIType("ShopHelpView"))
        {
            this.product = product;
        }
    }
}
