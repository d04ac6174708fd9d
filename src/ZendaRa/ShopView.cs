/*
 * Drives a shop screen with two tabs, one listing heroes and one listing in-app gem products.
 * Awake stores the singleton and caches child UI components, Start wires the quit and tab buttons,
 * and the context-manager callbacks show or hide the view. On entering or resuming, Refresh
 * rebuilds both product lists from the shared game data, reorders the heroes and asks the two
 * looping scroll views to redraw their cells; the lists are exposed through read-only properties.
 * The profile field is loaded in Refresh and must be set before the hero sort reads it.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace ZendaRa
{
    public class ShopView : BaseView
    {
        /// <summary>
        /// 战士角色数量
        /// </summary>
        public const int HeroTotalNum = 10;
        /// <summary>
        /// 界面关闭
        /// </summary>
        private Button quit;
        /// <summary>
        /// 英雄标签
        /// </summary>
        private Button tabspec_Hero;
        /// <summary>
        /// 宝石标签
        /// </summary>
        private Button tabspec_Gold;
        /// <summary>
        /// 战士标签界面
        /// </summary>
        private GameObject tab_Hero;
        /// <summary>
        /// 宝石标签界面
        /// </summary>
        private GameObject tab_Gold;
        /// <summary>
        /// 英雄商品的数据组
        /// </summary>
        private List<CharacterData> characterDatas;
        /// <summary>
        /// 宝石商品的数据组
        /// </summary>
        private List<IapProduct> iapProductList;
        private Text notice;
        /// <summary>
        /// 英雄标签图片
        /// </summary>
        private Image tabspec_Hero_image;
        /// <summary>
        /// 宝石标签图片
        /// </summary>
        private Image tabspec_Gold_image;
        /// <summary>
        /// 英雄商品的数据组
        /// </summary>
        public List<CharacterData> CharacterDataList
        {
            get
            {
                return characterDatas;
            }
        }
        /// <summary>
        /// 宝石商品的数据组
        /// </summary>
        public List<IapProduct> IapProductList
        {
            get
            {
                return iapProductList;
            }
        }
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before the view wakes and after it
        /// is destroyed.
        /// </summary>
        public static ShopView Instance;
        /// <summary>
        /// Cached from StrategyGameData on each Refresh; SortHero reads its shared AdsCount.
        /// </summary>
        private StrategyGameProfile profile;
        LoopHorizontalScrollRect LSHR_Hero;
        LoopHorizontalScrollRect LSHR_Gold;
        private void Awake()
        {
            Instance = this;
            // Init runs in Awake, so buttons and scroll views are cached before Start registers
            // listeners and before any OnEnter uses them.
            Init();
        }
        private void Start()
        {
            RegistButton();
        }

        private void OnDestroy()
        {
            Instance = null;
        }
        /// <summary>
        /// onEnter
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            this.gameObject.SetActive(true);
            // The opening tab comes from the shop context; OnResume does not call ShowTab, so a
            // resumed view keeps whichever tab was last shown.
            ShowTab(ShopContext.Instance.tabIndex);
            Refresh();
        }
        /// <summary>
        /// onExit
        /// </summary>
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// onPause
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            // Pausing leaves the view active, unlike OnExit; OnResume activates it again anyway
            // and refreshes the data.
            base.OnPause(context);
        }
        /// <summary>
        /// onResume
        /// </summary>
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            this.gameObject.SetActive(true);
            Refresh();
        }
        public void Refresh()
        {
            characterDatas = GetAllShopHero();
            iapProductList = GetAllIapProduct();
            // The profile must be loaded before SortHero, which compares hero ad requirements with
            // profile.AdsCount.
            profile = StrategyGameData.Instance.profile;
            SortHero();
            // Cells are redrawn only after both lists are rebuilt and sorted, so the scroll views
            // show the final order.
            LSHR_Hero.RefreshCells();
            LSHR_Gold.RefreshCells();
        }

        private void Init()
        {
            // Each path is relative to this object; if a child is missing, Find returns null and
            // the chained GetComponent call throws.
            quit = transform.Find("ShopViewBG/Quit").GetComponent<Button>();
            tabspec_Hero = transform.Find("ShopViewBG/Tabspec_Hero").GetComponent<Button>();
            tabspec_Gold = transform.Find("ShopViewBG/Tabspec_Gold").GetComponent<Button>();
            tabspec_Hero_image = transform.Find("ShopViewBG/Tabspec_Hero").GetComponent<Image>();
            tabspec_Gold_image = transform.Find("ShopViewBG/Tabspec_Gold").GetComponent<Image>();
            tab_Hero = transform.Find("ShopViewBG/Tab_Hero").gameObject;
            tab_Gold = transform.Find("ShopViewBG/Tab_Gold").gameObject;
            notice = transform.Find("ShopViewBG/Notice").GetComponent<Text>();
            LSHR_Hero = transform.Find("ShopViewBG/Tab_Hero/LoopScroll").GetComponent<LoopHorizontalScrollRect>();
            LSHR_Gold = transform.Find("ShopViewBG/Tab_Gold/LoopScroll").GetComponent<LoopHorizontalScrollRect>();

            // The lists start empty so the public properties are never null before the first
            // Refresh.
            characterDatas = new List<CharacterData>();
            iapProductList = new List<IapProduct>();

        }
        /// <summary>
        /// 展示标签内容，0为战士标签，1为宝石标签
        /// </summary>
        /// <param name="tabIndex"></param>
        public void ShowTab(int tabIndex)
        {
            DisplayUISprite displayUiSprite = ZendaRaData.Instance.UISpriteArray;
            // Any index other than 0 or 1 changes nothing. The sprite at index HeroTotalNum goes
            // to the button of the tab being shown and HeroTotalNum + 1 to the other, so the two
            // buttons swap sprites when the tab changes.
            if (tabIndex == 0)
            {
                tab_Hero.SetActive(true);
                tab_Gold.SetActive(false);
                notice.gameObject.SetActive(true);
                tabspec_Hero_image.sprite = displayUiSprite.shopSpriteArray[HeroTotalNum];
                tabspec_Gold_image.sprite = displayUiSprite.shopSpriteArray[HeroTotalNum + 1];
            }
            if (tabIndex == 1)
            {
                tab_Hero.SetActive(false);
                tab_Gold.SetActive(true);
                notice.gameObject.SetActive(false);
                tabspec_Gold_image.sprite = displayUiSprite.shopSpriteArray[HeroTotalNum];
                tabspec_Hero_image.sprite = displayUiSprite.shopSpriteArray[HeroTotalNum + 1];
            }
        }

        private void RegistButton()
        {
            quit.onClick.AddListener(() =>
            {
                // Leaves the shop by popping the top context off the context manager, then plays
                // the click sound.
                ContextManager.Instance.Pop();
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
            tabspec_Hero.onClick.AddListener(() =>
            {
                ShowTab(0);
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
            tabspec_Gold.onClick.AddListener(() =>
            {
                ShowTab(1);
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
        }
        private static UnityAction abd;
        /// <summary>
        /// 筛选英雄Tab下需要展示的英雄
        /// </summary>
        /// <returns></returns>
        private List<CharacterData> GetAllShopHero()
        {
            // Keeps only characters with exactly one source flag among fromAds, fromSliver and
            // fromGold; a character with none, or with two or more (say fromAds and fromGold), is
            // left out. The three checks exclude each other, so each kept character is added once,
            // in array order.
            List<CharacterData> characterDataList = new List<CharacterData>();
            for (int i = 0; i < StrategyGameData.Instance.characterDataArray.Length; i++)
            {
                var item = StrategyGameData.Instance.characterDataArray[i];
                if (item.fromAds && !item.fromSliver && !item.fromGold)
                {
                    characterDataList.Add(StrategyGameData.Instance.characterDataArray[i]);
                    continue;
                }
                if (item.fromSliver && !item.fromAds && !item.fromGold)
                {
                    characterDataList.Add(StrategyGameData.Instance.characterDataArray[i]);
                    continue;
                }
                if (item.fromGold && !item.fromSliver && !item.fromAds)
                {
                    characterDataList.Add(StrategyGameData.Instance.characterDataArray[i]);
                    continue;
                }
            }
            return characterDataList;
        }

        /// <summary>
        /// 修改英雄顺序，可以购买的排在前面
        /// </summary>
        void SortHero()
        {
            // Partitions the list in place by swapping into slot k: the first pass moves
            // unemployed ad heroes whose requirement is met to the front, the second moves the
            // remaining unemployed heroes after them, and employed heroes end up last. Swaps do
            // not keep the original order within a group. Example: [A employed, B ad met, C gold
            // unemployed] becomes [B, A, C] after pass one (k = 1), then [B, C, A] after pass two.
            var max = characterDatas.Count;
            int k = 0;
            CharacterData temp;
            for (int i = 0; i < max; i++)
            {
                if (characterDatas[i].fromAds)
                {
                    if (!characterDatas[i].Employ)
                    {
                        // Heroes flagged adsNotAccumulate count their own AdsFinished; the others
                        // count the profile-wide AdsCount.
                        if (characterDatas[i].AdsFinished >= characterDatas[i].adsNeed
                            && characterDatas[i].adsNotAccumulate)
                        {
                            // Every element between k and i was already checked and failed, so
                            // moving the one at k to slot i does not skip a qualifying hero.
                            temp = characterDatas[i];
                            characterDatas[i] = characterDatas[k];
                            characterDatas[k] = temp;
                            k++;
                            continue;
                        }
                        else if (profile.AdsCount >= characterDatas[i].adsNeed
                            && !characterDatas[i].adsNotAccumulate)
                        {
                            temp = characterDatas[i];
                            characterDatas[i] = characterDatas[k];
                            characterDatas[k] = temp;
                            k++;
                            continue;
                        }
                    }

                }
            }
            for (int i = k; i < max; i++)
            {
                // && binds tighter than ||, so this holds for an unemployed ad hero still short of
                // its own AdsFinished count, or for any unemployed gold or silver hero.
                if (characterDatas[i].adsNeed > characterDatas[i].AdsFinished && !characterDatas[i].Employ && characterDatas[i].adsNotAccumulate
                         || characterDatas[i].fromGold && !characterDatas[i].Employ|| characterDatas[i].fromSliver && !characterDatas[i].Employ
                    )
                {
                    temp = characterDatas[i];
                    characterDatas[i] = characterDatas[k];
                    characterDatas[k] = temp;
                    k++;
                    continue;
                }

                else if (characterDatas[i].adsNeed > profile.AdsCount && !characterDatas[i].Employ && !characterDatas[i].adsNotAccumulate
                         || characterDatas[i].fromGold && !characterDatas[i].Employ || characterDatas[i].fromSliver && !characterDatas[i].Employ
                    )
                {
                    // Reached for unemployed ad heroes that accumulate and still need more than
                    // profile.AdsCount.
                    temp = characterDatas[i];
                    characterDatas[i] = characterDatas[k];
                    characterDatas[k] = temp;
                    k++;
                    continue;
                }
            }
        }
        /// <summary>
        /// 获取所有宝石商品
        /// </summary>
        /// <returns></returns>
        private List<IapProduct> GetAllIapProduct()
        {
            // Copies the product array into a new list in array order, so Refresh replaces the
            // list rather than handing out the array itself; an empty array gives an empty list.
            List<IapProduct> iapProductList = new List<IapProduct>();
            int len = ZendaRaData.Instance.iapProductArray.Length;
            for (int i = 0; i < len; i++)
            {
                iapProductList.Add(ZendaRaData.Instance.iapProductArray[i]);
            }
            return iapProductList;

        }

    }
}
