/*
 * Shows one purchasable product as a row of a looping scroll list, and applies that product's
 * reward when a purchase of it succeeds. Init takes a row index and picks that entry from
 * ZendaRaData's product array. InitData then fills the visuals, RegistButton wires the photo
 * click, and the ButtonIap child gets the same product. While enabled, the row listens for
 * IAP_EVENT. On a successful result it refreshes the shop and, only when the event's product
 * equals its own, updates achievements, gold or hero count and the flags in StrategyGameData that
 * InitData later reads for the received badge and bonus icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace ZendaRa
{
	/// <summary>
	/// Child lookups happen once in Awake. Everything that depends on the product happens in Init,
	/// so a row object can be pointed at a different index by calling Init again.
	/// </summary>
	public class Item_Gold : LoopScrollRectItem
	{
		private Text amountText;

		private Image photo;

		private Text bonus;

		private Text price;

		private Button detail;

		private Image received;

		private ShopView shopView;

		private Text name_item;

		private ButtonIap buttonIap;

		private Image goldImg;

		/// <summary>
		/// Each row assigns itself in Awake and clears it in OnDestroy. With several rows alive it
		/// holds the row that ran Awake last, and any row's OnDestroy sets it to null.
		/// </summary>
		public static Item_Gold Instance;

		private List<IapProduct> iapProductList;

		/// <summary>
		/// The product this row displays. It is null until Init runs, so InitData, the click
		/// handler and OnPurchaseEnd's comparison all depend on Init having been called first.
		/// </summary>
		private IapProduct iapProduct;

		private GameObject bonusIcon;

		private void OnDestroy()
		{
			Instance = null;
		}

		/// <summary>
		/// Resolves child objects by fixed paths under this transform. If a path is missing, Find
		/// returns null and the chained GetComponent or gameObject access throws, so these names
		/// must match the prefab hierarchy. The photo image and the detail button come from the
		/// same "Photo" child.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			price = base.transform.Find("button_Money/Coin").GetComponent<Text>();
			goldImg = base.transform.Find("GoldImg").GetComponent<Image>();
			amountText = base.transform.Find("Name").GetComponent<Text>();
			photo = base.transform.Find("Photo").GetComponent<Image>();
			received = base.transform.Find("Received").GetComponent<Image>();
			detail = base.transform.Find("Photo").GetComponent<Button>();
			name_item = base.transform.Find("Name_item").GetComponent<Text>();
			buttonIap = base.transform.Find("button_Money").GetComponent<ButtonIap>();
			bonusIcon = base.transform.Find("BounsIcon").gameObject;
			iapProductList = new List<IapProduct>();
			iapProductList = GetAllIapProduct();
		}

		/// <summary>
		/// Starts from a neutral state (badge hidden, buy button shown, bonus icon hidden) and lets
		/// each case turn pieces back on. A product type with no case keeps whatever sprite, name
		/// text and visibility the objects last had.
		/// </summary>
		private void InitData()
		{
			received.gameObject.SetActive(false);
			buttonIap.gameObject.SetActive(true);
			bonusIcon.SetActive(false);
			// The four one-time products show a localized name with no gold amount and get a
			// clickable photo. The six coin packs show a gold amount and a non-clickable photo
			// instead.
			switch (iapProduct.productType)
			{
			case IapProductType.RECRUIT_CHANCE:
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[0];
				name_item.text = LTLocalization.GetText("47");
				name_item.gameObject.SetActive(true);
				goldImg.gameObject.SetActive(false);
				amountText.gameObject.SetActive(false);
				// Once the stored ownership flag is true, the row shows the received badge in
				// place of the purchase button.
				if (StrategyGameData.Instance.recruitConfig.BuyIncreaseChanceProduct)
				{
					received.gameObject.SetActive(true);
					buttonIap.gameObject.SetActive(false);
				}
				photo.GetComponent<Button>().interactable = true;
				break;
			case IapProductType.NEW_RECRUIT_SAME_EXP:
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[1];
				name_item.text = LTLocalization.GetText("49");
				name_item.gameObject.SetActive(true);
				goldImg.gameObject.SetActive(false);
				amountText.gameObject.SetActive(false);
				if (StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP)
				{
					received.gameObject.SetActive(true);
					buttonIap.gameObject.SetActive(false);
				}
				photo.GetComponent<Button>().interactable = true;
				break;
			case IapProductType.GAME_SPEEDUPX2:
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[2];
				name_item.text = LTLocalization.GetText("51");
				name_item.gameObject.SetActive(true);
				goldImg.gameObject.SetActive(false);
				amountText.gameObject.SetActive(false);
				if (StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2)
				{
					received.gameObject.SetActive(true);
					buttonIap.gameObject.SetActive(false);
				}
				photo.GetComponent<Button>().interactable = true;
				break;
			case IapProductType.HERO_SLOT_PACK0:
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[3];
				name_item.text = LTLocalization.GetText("53");
				name_item.gameObject.SetActive(true);
				goldImg.gameObject.SetActive(false);
				amountText.gameObject.SetActive(false);
				// The slot pack is treated as unavailable when the profile already has at least 95
				// heroes or when it was bought before. Either condition alone hides the buy
				// button. A purchase adds 5 to HeroCount in OnPurchaseEnd, which feeds this check.
				if (StrategyGameData.Instance.profile.HeroCount >= 95)
				{
					received.gameObject.SetActive(true);
					buttonIap.gameObject.SetActive(false);
				}
				if (StrategyGameData.Instance.iapConfig.HaveHeroSlotPackIap)
				{
					received.gameObject.SetActive(true);
					buttonIap.gameObject.SetActive(false);
				}
				photo.GetComponent<Button>().interactable = true;
				break;
			// Coin packs differ only in the displayed amount, the sprite index and which
			// CancelGoldBonus flag they read. The bonus icon stays visible while that flag is
			// still false, which is the same condition OnPurchaseEnd uses to pay the doubled
			// amount.
			case IapProductType.COIN_PACK0:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "60";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[4];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack0)
				{
					bonusIcon.SetActive(true);
				}
				break;
			case IapProductType.COIN_PACK1:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "180";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[5];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack1)
				{
					bonusIcon.SetActive(true);
				}
				break;
			case IapProductType.COIN_PACK2:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "300";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[6];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack2)
				{
					bonusIcon.SetActive(true);
				}
				break;
			case IapProductType.COIN_PACK3:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "900";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[7];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack3)
				{
					bonusIcon.SetActive(true);
				}
				break;
			case IapProductType.COIN_PACK4:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "1800";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[8];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack4)
				{
					bonusIcon.SetActive(true);
				}
				break;
			case IapProductType.COIN_PACK5:
				name_item.gameObject.SetActive(false);
				goldImg.gameObject.SetActive(true);
				amountText.gameObject.SetActive(true);
				amountText.text = "3000";
				photo.sprite = ZendaRaData.Instance.UISpriteArray.shopSpriteArray[9];
				photo.GetComponent<Button>().interactable = false;
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack5)
				{
					bonusIcon.SetActive(true);
				}
				break;
			}
			// Resizes the image to the sprite just assigned, so packs with differently sized
			// artwork do not stretch into the previous row's dimensions.
			photo.SetNativeSize();
			// The price label shows the product's priceTag string as is, without formatting here.
			price.text = iapProduct.priceTag;
			// The received badge sprite is loaded from Resources per language on every InitData
			// call. The CN branch also sets the name font size to 26.
			if (LTLocalization.LanguageType == LanguageType.CN)
			{
				received.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/icon_recived_cn");
				name_item.fontSize = 26;
			}
			else
			{
				received.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/icon_recived");
			}
			received.SetNativeSize();
		}

		/// <summary>
		/// Clears existing listeners before adding one, so calling Init repeatedly on the same row
		/// leaves exactly one click handler. The delegate reads iapProduct when the click happens,
		/// so it follows the most recent Init.
		/// </summary>
		public void RegistButton()
		{
			detail.onClick.RemoveAllListeners();
			detail.onClick.AddListener(delegate
			{
				AudioManager.Instance.PlayTone(ToneType.UI_Click);
				// The four one-time products log a click event and push a ShopHelpContext for the
				// product. The coin-pack cases only log the click event.
				switch (iapProduct.productType)
				{
				case IapProductType.RECRUIT_CHANCE:
					PluginManager.Instance.LogEvent(CONSUMETYPE.HUANGDIXUKE.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					Singleton<ContextManager>.Instance.Push(new ShopHelpContext(iapProduct));
					break;
				case IapProductType.NEW_RECRUIT_SAME_EXP:
					PluginManager.Instance.LogEvent(CONSUMETYPE.NULITEXUN.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					Singleton<ContextManager>.Instance.Push(new ShopHelpContext(iapProduct));
					break;
				case IapProductType.GAME_SPEEDUPX2:
					PluginManager.Instance.LogEvent(CONSUMETYPE.ZHANDOUJIASU.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					Singleton<ContextManager>.Instance.Push(new ShopHelpContext(iapProduct));
					break;
				case IapProductType.HERO_SLOT_PACK0:
					PluginManager.Instance.LogEvent(CONSUMETYPE.WUGEYINGXINGLAN.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					Singleton<ContextManager>.Instance.Push(new ShopHelpContext(iapProduct));
					break;
				case IapProductType.COIN_PACK0:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_60.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				case IapProductType.COIN_PACK1:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_180.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				case IapProductType.COIN_PACK2:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_300.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				case IapProductType.COIN_PACK3:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_900.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				case IapProductType.COIN_PACK4:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_1800.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				case IapProductType.COIN_PACK5:
					PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_3000.ToString(), "IapProduct", PAYTATISCSTYPE.DIANJI.ToString(), 1L);
					break;
				}
			});
		}

		/// <summary>
		/// The order matters. iapProduct must be set before InitData and RegistButton read it, and
		/// ButtonIap is initialized last with the same product. An index outside the product array
		/// makes the list indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public override void Init(int index)
		{
			base.Init(index);
			// Rebuilds the list from ZendaRaData on every call, so the row index is always
			// resolved against the current contents of iapProductArray.
			iapProductList = GetAllIapProduct();
			iapProduct = iapProductList[index];
			InitData();
			RegistButton();
			buttonIap.Init(iapProduct);
		}

		/// <summary>
		/// The listener is added on enable and removed on disable. Only rows that are currently
		/// active react to purchase results, and a disabled row keeps no subscription.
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
		/// Runs for every IAP_EVENT received by every active row, regardless of which row started
		/// the purchase.
		/// </summary>
		private void OnPurchaseEnd(object sender, System.EventArgs args)
		{
			// A direct cast, so any other EventArgs type raised on IAP_EVENT throws
			// InvalidCastException before the success check is reached.
			IapEventArgs iapEventArgs = (IapEventArgs)args;
			AchievementObject[] achievementObjectArray = StrategyGameData.Instance.achievementConfig.achievementObjectArray;
			if (!iapEventArgs.Success)
			{
				return;
			}
			// The shop refresh happens for any successful purchase, before the product match test.
			// With N active rows, one success triggers N refreshes, but only the matching row
			// grants the reward.
			ShopView.Instance.Refresh();
			// Equals decides ownership of the event. A row whose product does not match stops
			// here, so each purchase is rewarded by the matching row alone.
			if (!iapEventArgs.IapProduct.Equals(iapProduct))
			{
				return;
			}
			switch (iapEventArgs.IapProduct.productType)
			{
			case IapProductType.RECRUIT_CHANCE:
				// Increments every achievement entry of the matching type, not just the first. Two
				// entries with that type would each be counted once.
				for (int j = 0; j < achievementObjectArray.Length; j++)
				{
					if (achievementObjectArray[j].aType == AchievementType.Permission)
					{
						achievementObjectArray[j].AchieveCount++;
						Debug.Log("成就：皇室许可（购买皇帝的许可）达成");
					}
				}
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1, true, null);
				// Setting this flag is what makes InitData show the received badge and hide the
				// buy button the next time the row is initialized.
				StrategyGameData.Instance.recruitConfig.BuyIncreaseChanceProduct = true;
				PluginManager.Instance.LogEvent(CONSUMETYPE.HUANGDIXUKE.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.NEW_RECRUIT_SAME_EXP:
				for (int k = 0; k < achievementObjectArray.Length; k++)
				{
					if (achievementObjectArray[k].aType == AchievementType.PreparationsUnderway)
					{
						achievementObjectArray[k].AchieveCount++;
						Debug.Log("成就：厉兵秣马（购买奴隶特训）达成");
					}
				}
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1, true, null);
				StrategyGameData.Instance.iapConfig.HaveNewRecruitSameEXP = true;
				PluginManager.Instance.LogEvent(CONSUMETYPE.NULITEXUN.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.GAME_SPEEDUPX2:
				for (int l = 0; l < achievementObjectArray.Length; l++)
				{
					if (achievementObjectArray[l].aType == AchievementType.Impatient)
					{
						achievementObjectArray[l].AchieveCount++;
						Debug.Log("成就：急不可耐（购买战斗加速）达成");
					}
				}
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1, true, null);
				StrategyGameData.Instance.iapConfig.HaveGameSpeedUpX2 = true;
				PluginManager.Instance.LogEvent(CONSUMETYPE.ZHANDOUJIASU.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.HERO_SLOT_PACK0:
				// Adds five hero slots and marks the pack as bought. Either effect makes the row
				// show as received on its next InitData.
				StrategyGameData.Instance.profile.HeroCount += 5;
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1, true, null);
				StrategyGameData.Instance.iapConfig.HaveHeroSlotPackIap = true;
				PluginManager.Instance.LogEvent(CONSUMETYPE.WUGEYINGXINGLAN.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			// The first successful purchase while CancelGoldBonus_Pack0 is false credits 120 gold
			// and then sets the flag. Every later purchase credits 60. For example, COIN_PACK3
			// pays 1800 the first time and 900 afterwards. The congratulation item shows the same
			// amount that was credited.
			case IapProductType.COIN_PACK0:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack0)
				{
					StrategyGameData.Instance.profile.Gold += 120;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 120, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack0 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 60;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 60, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_60.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.COIN_PACK1:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack1)
				{
					StrategyGameData.Instance.profile.Gold += 360;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 360, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack1 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 180;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 180, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_180.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.COIN_PACK2:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack2)
				{
					StrategyGameData.Instance.profile.Gold += 600;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 600, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack2 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 300;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 300, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_300.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.COIN_PACK3:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack3)
				{
					StrategyGameData.Instance.profile.Gold += 1800;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1800, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack3 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 900;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 900, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_900.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.COIN_PACK4:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack4)
				{
					StrategyGameData.Instance.profile.Gold += 3600;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 3600, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack4 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 1800;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 1800, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_1800.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			case IapProductType.COIN_PACK5:
				Singleton<ContextManager>.Instance.Push(new CongratulationContext());
				if (!StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack5)
				{
					StrategyGameData.Instance.profile.Gold += 6000;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 6000, true, null);
					StrategyGameData.Instance.iapConfig.CancelGoldBonus_Pack5 = true;
				}
				else
				{
					StrategyGameData.Instance.profile.Gold += 3000;
					CongratulationView.Instance.PushItem(string.Empty, photo.sprite, 4, 3000, true, null);
				}
				PluginManager.Instance.LogEvent(CONSUMETYPE.JINBI_3000.ToString(), "IapProduct", PAYTATISCSTYPE.CHENGJIAO.ToString(), 1L);
				break;
			}
		}

		/// <summary>
		/// Copies the references from ZendaRaData.Instance.iapProductArray into a new list in array
		/// order, so row index i maps to array element i. An empty array yields an empty list, and
		/// then any Init index throws.
		/// </summary>
		private List<IapProduct> GetAllIapProduct()
		{
			List<IapProduct> list = new List<IapProduct>();
			for (int i = 0; i < ZendaRaData.Instance.iapProductArray.Length; i++)
			{
				list.Add(ZendaRaData.Instance.iapProductArray[i]);
			}
			return list;
		}
	}
}
