using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// The fight's speed-up offer (GAME_SPEEDUPX2), opened with the fight stopped. A paid purchase
    /// sets the flag and shows the reward; leaving the offer restarts the fight at its speed.
    /// </summary>
    public class UIShopHelpView_SpeedUp : BaseView
    {
        private IapProduct product;

        public override void InitOnce()
        {
            base.InitOnce();
            foreach (IapProduct p in ZendaRaData.Instance.iapProductArray)
            {
                if (p.productType == IapProductType.GAME_SPEEDUPX2)
                {
                    product = p;
                }
            }
            // Its name as the shop's gold tab shows it (Item_Gold).
            transform.Find("bg/name").GetComponent<Text>().text = LTLocalization.GetText("51");
            transform.Find("bg/describe").GetComponent<Text>().text = LTLocalization.GetText(product.txtKey);
            transform.Find("bg/buy").GetComponent<ButtonIap>().Init(product);
            transform.Find("return").GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        private void OnEnable()
        {
            XJEventManager.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        }

        private void OnDisable()
        {
            XJEventManager.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
            FightView.Instance.SetGameSpeed(FightView.Instance.gameSpeed);
        }

        /// <summary>
        /// Back from the reward popup after a purchase: the offer is done.
        /// </summary>
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            if (StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2)
            {
                ContextManager.Instance.Pop();
            }
        }

        /// <summary>
        /// As Item_Gold does for the shop's speed-up: the Impatient achievement, the flag, the
        /// reward popup and the deal logged.
        /// </summary>
        private void OnPurchaseEnd(object sender, System.EventArgs args)
        {
            IapEventArgs result = (IapEventArgs)args;
            if (!result.Success || result.IapProduct.productType != IapProductType.GAME_SPEEDUPX2)
            {
                return;
            }
            foreach (AchievementObject achievement in StrategyGameData.Instance.achievementConfig.achievementObjectArray)
            {
                if (achievement.aType == AchievementType.Impatient)
                {
                    achievement.AchieveCount++;
                }
            }
            StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2 = true;
            ContextManager.Instance.Push(new CongratulationContext());
            CongratulationView.Instance.PushItem(string.Empty, ZendaRaData.Instance.UISpriteArray.shopSpriteArray[2], 4, 1, true, null);
            PluginManager.Instance.LogEvent(CONSUMETYPE.ZHANDOUJIASU.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
        }
    }
}
