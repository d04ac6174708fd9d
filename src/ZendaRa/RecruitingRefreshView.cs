/*
 * Offers a paid gold refresh of the recruit candidates. Init wires the widgets once, shows the
 * refresh product's gold price and gives the coin button the product, a ShopContext(1), the gold
 * currency and successEvent. While the object is enabled, successEvent is bound to RecruitFresh,
 * which rebuilds the candidates and pops the screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class RecruitingRefreshView : BaseView
    {
        private Button returnButton;
        private ButtonCoin buttonCoin;
        private Text buyText;

        private bool isInit;

        private Action successEvent;

        private void OnEnable()
        {
            successEvent += RecruitFresh;
        }

        private void OnDisable()
        {
            successEvent -= RecruitFresh;
        }
            
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // Activating before Init lets OnEnable bind RecruitFresh before successEvent is passed
            // to buttonCoin.Init, which receives the delegate as it stands at that moment.
            gameObject.SetActive(true);

            Init();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Pause and resume here leave the object active and skip Init.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        private void Register()
        {
            // Keeps the return listener from being added again on each enter.
            if(isInit)
            {
                return;
            }
            returnButton = transform.Find("return").GetComponent<Button>();
            buttonCoin = transform.Find("bg/recruite_gold").GetComponent<ButtonCoin>();
            buyText = transform.Find("bg/recruite_gold/Text").GetComponent<Text>();

            returnButton.onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Pop();
                });

            isInit = true;
        }

        private void Init()
        {
            Register();
            
            ZendaRaObject refreshProduct = StrategyGameData.Instance.recruitConfig.recruitFreshProduct;
            buyText.text = refreshProduct.goldNeed + string.Empty;

            buttonCoin.Init(refreshProduct, new ShopContext(1), GameCashType.GOLD, successEvent);
        }

        public void RecruitFresh()
        {
            HomeSceneManager.Instance.RefreshRecruitCandidates();

            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
