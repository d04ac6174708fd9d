/*
 * Two popups on the ContextManager stack, each made of a context and a view. The context
 * constructor looks up its view's UI type by name. The view wires its buttons and shows or hides
 * its GameObject on enter and exit. The quit popup closes on return or cancel; on confirm it
 * requests a game-end interstitial and quits the application. The rate popup closes, opens the
 * rating flow, or toggles whether the rate prompt is allowed and shows that choice with a tick
 * mark.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZendaRa
{
    public class QuitGameContext : BaseContext
    {
        public QuitGameContext() : base(Singleton<UIManager>.Instance.GetUIType("QuitGameView"))
        {
        }
    }

    public class QuitGameView : BaseView
    {
        private Button returnButton;
        private Button cancelButton;
        private Button quitButton;

        private bool isInit = false;
        /// <summary>
        /// Guarded by isInit so that repeated entries do not stack listeners. Stacked listeners
        /// would play the tone and pop the stack more than once per click.
        /// </summary>
        private void Register()
        {
            if (isInit)
            {
                return;
            }
            returnButton = transform.Find("return").GetComponent<Button>();
            cancelButton = transform.Find("background/cancel").GetComponent<Button>();
            quitButton = transform.Find("background/confirm").GetComponent<Button>();

            returnButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();

            });

            cancelButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();
            });

            quitButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // The ad request goes out before Application.Quit. Unity ignores Quit in the
                // Editor, so there the popup stays open.
                PluginManager.Instance.RequestInterstitial(AdsPosition.GameEnd);
                Application.Quit();
            });

            isInit = true;
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // Register runs before the view is shown, so the buttons are wired by the time they
            // can be clicked.
            Register();

            this.gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            this.gameObject.SetActive(false);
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

    public class RatePopupContext : BaseContext
    {
        public RatePopupContext() : base(Singleton<UIManager>.Instance.GetUIType("RatePopupView"))
        {
        }
    }

    public class RatePopupView : BaseView
    {
        private Button returnButton;
        private Button cancelButton;
        private Button rateButton;
        private Button tickCheckButton;

        /// <summary>
        /// Listeners are cleared and added again on every OnEnter, so each button runs its action
        /// once however often the popup is opened.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);

            this.gameObject.SetActive(true);
            returnButton = transform.Find("return").GetComponent<Button>();
            cancelButton = transform.Find("background/cancel").GetComponent<Button>();
            rateButton = transform.Find("background/rate").GetComponent<Button>();
            tickCheckButton = transform.Find("background/tickchoose").GetComponent<Button>();
            returnButton.onClick.RemoveAllListeners();
            cancelButton.onClick.RemoveAllListeners();
            rateButton.onClick.RemoveAllListeners();
            tickCheckButton.onClick.RemoveAllListeners();

            returnButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ReturnCallBack();
                
            });

            cancelButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ReturnCallBack();
            });

            rateButton.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Utility.RateUs();

            });

            tickCheckButton.onClick.AddListener(delegate ()
            {
                // The tick is set from the flag's value before it flips. When AllowRateusPopup is
                // true, the tick appears and the flag becomes false, so a visible tick means the
                // prompt is turned off.
                if(ZendaRaFramework.Instance.AllowRateusPopup)
                     transform.Find("background/tickchoose/tick").gameObject.SetActive(true);
                else
                    transform.Find("background/tickchoose/tick").gameObject.SetActive(false);
                ZendaRaFramework.Instance.AllowRateusPopup = !ZendaRaFramework.Instance.AllowRateusPopup;
            });
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            this.gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        /// <summary>
        /// Shared by the return and cancel buttons; it pops the top context from ContextManager.
        /// </summary>
        public void ReturnCallBack()
        {
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
