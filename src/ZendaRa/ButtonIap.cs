using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// A buy button for one store product: shows its price tag and, on click, buys its iapKey
    /// through PluginManager, then posts XJEventType.IAP_EVENT with the result. A paid special
    /// offer (SpecialRewardInfo) is credited here and moves the offer to its next tier.
    /// </summary>
    public class ButtonIap : MonoBehaviour
    {
        private IapProduct iapProduct;
        private Text priceText;

        /// <summary>
        /// Also called from Init: a cell may be initialised before its Awake has run.
        /// </summary>
        private void Awake()
        {
            if (priceText != null)
            {
                return;
            }
            priceText = GetComponentInChildren<Text>(true);
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void Init(IapProduct iapProduct)
        {
            Awake();
            this.iapProduct = iapProduct;
            priceText.text = iapProduct.priceTag;
        }

        private void OnClick()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            IapProduct product = iapProduct;
            PluginManager.Instance.Purchase(product.iapKey, (paid) =>
            {
                SpecialRewardInfo offer = product as SpecialRewardInfo;
                if (paid && offer != null)
                {
                    StrategyGameData.Instance.profile.Gold += offer.gold;
                    StrategyGameData.Instance.profile.Sliver += offer.silver;
                    PlayerPrefs.SetInt("SpecialRewardIap", PlayerPrefs.GetInt("SpecialRewardIap", 0) + 1);
                }
                XJEventManager.Instance.PostNotification(XJEventType.IAP_EVENT, this, new IapEventArgs(paid, product));
            });
        }
    }
}
