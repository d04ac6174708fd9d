/*
 * Shows a special reward purchase offer whose pack and discount badge depend on an integer saved
 * in PlayerPrefs under "SpecialRewardIap". On a successful purchase event it opens a
 * congratulation screen listing the pack's gold and silver amounts. InitOnce caches the child
 * components and wires the return button. OnEnter then calls Init, which reads the saved tier and
 * picks pack 0, 1 or 2; any other value reuses pack 2. DisplayCongratulationView reuses the
 * SpecialRewardIap and specialRewardPackArray values that Init stored, so Init must run before a
 * purchase can complete. Exiting or pausing destroys the view's GameObject instead of hiding it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZendaRa
{
    public class SpecialRewardView : BaseView
    {
        private Button returnButton;
        private ButtonIap iapButton;
        private Image goldSprite;
        private Image silverSprite;
        private Image goldDiscountSprite;
        private Image silverDiscountSprite;
        private string cnBadgePath;
        private string enBadgePath;
        /// <summary>
        /// Tier read from PlayerPrefs in Init. It selects both the pack offered on the button and
        /// the pack whose amounts are listed after purchase.
        /// </summary>
        private int SpecialRewardIap;
        /// <summary>
        /// Pack table taken from ZendaRaData. Indices 0 to 2 are read, so for a saved tier of 2 or
        /// more the table needs at least three entries.
        /// </summary>
        private SpecialRewardInfo[] specialRewardPackArray;
        /// <summary>
        /// The purchase listener lives only while the GameObject is active. OnDisable removes the
        /// same method, so no handler is left registered once the view is disabled or destroyed.
        /// </summary>
        private void OnEnable()
        {
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        }

        private void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        }

        /// <summary>
        /// Receives every IAP_EVENT raised while the view is enabled and casts the args to
        /// IapEventArgs. Only a successful result opens the congratulation view; a failed purchase
        /// leaves the offer on screen.
        /// </summary>
        public void OnPurchaseEnd(object sender, System.EventArgs args)
        {
            IapEventArgs cbd = (IapEventArgs)args;
            if (cbd.Success)
            {
                DisplayCongratulationView();
            }
        }

        public override void InitOnce()
        {
            base.InitOnce();
            // Child paths are fixed. If a child is missing, Find returns null and the GetComponent
            // call throws.
            returnButton = transform.Find("return").GetComponent<Button>();
            iapButton = transform.Find("bg/bg/buy").GetComponent<ButtonIap>();
            goldSprite = transform.Find("bg/bg/gold").GetComponent<Image>();
            silverSprite = transform.Find("bg/bg/silver").GetComponent<Image>();
            goldDiscountSprite = transform.Find("bg/bg/gold/discount").GetComponent<Image>();
            silverDiscountSprite = transform.Find("bg/bg/silver/discount").GetComponent<Image>();
            // Return plays the click tone and pops the current context from ContextManager.
            returnButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            Init();
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Leaving the screen destroys the GameObject, so each visit works with a newly built
            // view.
            Destroy(this.gameObject);
        }
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            // Pausing, such as when the congratulation context is pushed on top, also destroys the
            // view rather than hiding it.
            Destroy(this.gameObject);
        }
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            // Resuming pops the context straight away, so coming back to this screen from one
            // pushed above closes it.
            Singleton<ContextManager>.Instance.Pop();
        }

        private void Init()
        {
            specialRewardPackArray = ZendaRaData.Instance.SpecialRewardInfoArray;
            Sprite[] silverGoldSpriteArray = ZendaRaData.Instance.UISpriteArray.specialRewardSpriteArray;
            LanguageType language = LTLocalization.LanguageType;
            // Tier mapping: 0 offers pack 0 with the discount1 badge, 1 offers pack 1 with
            // discount15, and 2 or any other value (negatives included) offers pack 2 with
            // discount25.
            SpecialRewardIap = PlayerPrefs.GetInt("SpecialRewardIap", 0);
            switch (SpecialRewardIap)
            {
                case 0:
                    // Tier 0 keeps the gold and silver images already on the prefab. Tiers 1 and
                    // up replace them with entries 0 and 1 of specialRewardSpriteArray.
                    iapButton.Init(specialRewardPackArray[0]);
                    // Both badges share one sprite. Only CN loads from the cn folder; every other
                    // language falls back to en.
                    if (language == LanguageType.CN)
                    {
                        cnBadgePath = "Texture/LanguageProfile/cn/discount1";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                    }
                    else
                    {
                        enBadgePath = "Texture/LanguageProfile/en/discount1";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                    }
                    break;
                case 1:
                    goldSprite.sprite = silverGoldSpriteArray[0];
                    silverSprite.sprite = silverGoldSpriteArray[1];
                    if (language == LanguageType.CN)
                    {
                        cnBadgePath = "Texture/LanguageProfile/cn/discount15";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                    }
                    else
                    {
                        enBadgePath = "Texture/LanguageProfile/en/discount15";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                    }
                    iapButton.Init(specialRewardPackArray[1]);
                    break;
                case 2:
                    goldSprite.sprite = silverGoldSpriteArray[0];
                    silverSprite.sprite = silverGoldSpriteArray[1];
                    if (language == LanguageType.CN)
                    {
                        cnBadgePath = "Texture/LanguageProfile/cn/discount25";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                    }
                    else
                    {
                        enBadgePath = "Texture/LanguageProfile/en/discount25";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                    }
                    iapButton.Init(specialRewardPackArray[2]);
                    break;
                // The default case repeats case 2 exactly, so tiers above 2 stay on the last pack.
                default:
                    goldSprite.sprite = silverGoldSpriteArray[0];
                    silverSprite.sprite = silverGoldSpriteArray[1];
                    if (language == LanguageType.CN)
                    {
                        cnBadgePath = "Texture/LanguageProfile/cn/discount25";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(cnBadgePath);
                    }
                    else
                    {
                        enBadgePath = "Texture/LanguageProfile/en/discount25";
                        silverDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                        goldDiscountSprite.sprite = Resources.Load<Sprite>(enBadgePath);
                    }
                    iapButton.Init(specialRewardPackArray[2]);
                    break;
            }
            // The badges are resized after their sprite is assigned, so each one matches the size
            // of the texture loaded for the chosen language and tier.
            silverDiscountSprite.SetNativeSize();
            goldDiscountSprite.SetNativeSize();
        }

        /// <summary>
        /// Sets HomeSceneMainMenuView.isBuyOrTimeOut and pushes a CongratulationContext. It then
        /// adds one gold item and one silver item taken from the same pack index Init chose, so the
        /// listed amounts match the offer that was bought.
        /// </summary>
        public void DisplayCongratulationView()
        {
            HomeSceneMainMenuView.isBuyOrTimeOut = true;
            Singleton<ContextManager>.Instance.Push(new CongratulationContext());
            // The default case again falls back to pack 2, mirroring Init.
            switch (SpecialRewardIap)
            {
                case 0:
                    // Each entry has an empty title, an item sprite loaded from Resources, 0 as
                    // the third argument and the pack amount, for gold here and silver on the next
                    // line.
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/gold"), 0, specialRewardPackArray[0].gold, true, null);
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/slivery"), 0, specialRewardPackArray[0].silver, true, null);
                    break;
                case 1:
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/gold"), 0, specialRewardPackArray[1].gold, true, null);
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/slivery"), 0, specialRewardPackArray[1].silver, true, null);
                    break;
                case 2:
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/gold"), 0, specialRewardPackArray[2].gold, true, null);
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/slivery"), 0, specialRewardPackArray[2].silver, true, null);
                    break;
                default:
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/gold"), 0, specialRewardPackArray[2].gold, true, null);
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/slivery"), 0, specialRewardPackArray[2].silver, true, null);
                    break;
            }
        }
    }
}
