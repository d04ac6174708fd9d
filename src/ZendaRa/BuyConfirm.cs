/*
 * Shows a yes/cancel dialog for buying a character. BuyConfirmContext stores its arguments in the
 * static Instance when it is constructed, and BuyConfirm.Init reads them from there on every
 * OnEnter, so the context must be built before this view enters. When ButtonCoin calls back after
 * a purchase, the dialog pops, a CongratulationContext is pushed showing the character at one
 * star, the character is marked employed, and the optional success action runs.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class BuyConfirmContext : BaseContext
    {
        public CharacterData characterData;

        public GameCashType gameCashType;

        public BaseContext context;

        public Action successEvent;

        public static BuyConfirmContext Instance; 
        public BuyConfirmContext(CharacterData characterData, GameCashType gameCashType, BaseContext context, Action successEvent) : base(UIManager.Instance.GetUIType("BuyConfirm"))
        {
            // Each newly constructed context replaces any earlier one, and the view always reads
            // whichever was built last.
            Instance = this;

            this.characterData = characterData;
            this.gameCashType = gameCashType;
            this.context = context;
            this.successEvent = successEvent;
        }
    }

    public class BuyConfirm : BaseView
    {
        const string titlePrefix = "Are you sure you want to buy the <color=#a0e03e>";
        const string titleSuffix = "</color>?";

        Text title;

        Button yes;
        Button cancel;

        CharacterData characterData;

        ButtonCoin buttonCoin;

        //回退
        public BaseContext context;

        GameCashType gameCashType;

        public Action successEvent;

        void Init()
        {
            title = transform.Find("BG/Text").GetComponent<Text>();

            yes = transform.Find("BG/Yes").GetComponent<Button>();
            buttonCoin = transform.Find("BG/Yes").GetComponent<ButtonCoin>();

            cancel = transform.Find("BG/Cancel").GetComponent<Button>();

            characterData = BuyConfirmContext.Instance.characterData;
            gameCashType = BuyConfirmContext.Instance.gameCashType;
            context = BuyConfirmContext.Instance.context;
            successEvent = BuyConfirmContext.Instance.successEvent;

            title.text = titlePrefix + characterData.name + titleSuffix;

            // ButtonCoin receives the character, the back context, the cash type and this
            // callback; what it charges, and when it calls back, is decided inside ButtonCoin. In
            // the callback, PushItem runs after the CongratulationContext push and goes through
            // the static CongratulationView.Instance. Employ is set before successEvent runs, so
            // the action sees the character as employed.
            buttonCoin.Init(characterData, context, gameCashType, () =>
            {
                ContextManager.Instance.Pop();
                //通知角色获得
                ContextManager.Instance.Push(new CongratulationContext());
                //默认指定1星等级
                CongratulationView.Instance.PushItem(characterData.name, Resources.Load<Sprite>(characterData.profileSpritePath),
                    (int)characterData.heroLevel, 1, true, null);
                characterData.Employ = true;

                if (successEvent != null)
                {
                    successEvent();
                }
            });

            RegistButton();
        }

        void RegistButton()
        {
            // Init runs on every enter, so old cancel listeners are cleared first; otherwise each
            // opening would add one more Pop to the button.
            cancel.onClick.RemoveAllListeners();

            cancel.onClick.AddListener(() =>
            {
                ContextManager.Instance.Pop();
            });
        }

        /// <summary>
        /// Counts the characters with Employ set and reports full once that count reaches
        /// profile.HeroCount: with HeroCount 4, four employed gives true and three gives false.
        /// </summary>
        public static bool BackPackisFull()
        {
            CharacterData[] characterDataArray = StrategyGameData.Instance.characterDataArray;
            int employCount = 0;
            for (int i = 0; i < characterDataArray.Length; i++)
            {
                if (characterDataArray[i].Employ == true)
                {
                    employCount++;
                }
            }

            if (employCount >= StrategyGameData.Instance.profile.HeroCount)
            {
                return true;
            }

            return false;
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            mask.SetActive(true);
            Init();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }
    }
}
