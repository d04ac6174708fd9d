/*
 * Shows one product's localised description and price tag, filled from the ShopHelpContext on each
 * entry. The return button pops back to the screen below.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// A shop product's description (its txtKey text) and price, with a way back.
    /// </summary>
    public class ShopHelpView : BaseView
    {
        private Text describeText;
        private Text priceText;

        public override void InitOnce()
        {
            base.InitOnce();
            describeText = transform.Find("bg/describe").GetComponent<Text>();
            priceText = transform.Find("bg/price").GetComponent<Text>();
            transform.Find("return").GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // The context must be a ShopHelpContext; any other type throws here.
            IapProduct product = ((ShopHelpContext)context).product;
            // A key with no text in the language file shows the key itself.
            describeText.text = LTLocalization.GetText(product.txtKey);
            priceText.text = product.priceTag;
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }
    }
}
