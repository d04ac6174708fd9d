/*
 * UIManager resolves this key unchanged, so the popup prefab loads from View/UI/SignInPopupView.
 */
namespace ZendaRa
{
    /// <summary>
    /// Opens <see cref="SignInPopupView"/>.
    /// </summary>
    public class SignInPopupContext : BaseContext
    {
        public SignInPopupContext() : base(UIManager.Instance.GetUIType("SignInPopupView"))
        {
        }
    }
}
