/*
 * Popup that shows the localized text for its TipsPopupContext key when entered. On exit it hides
 * itself and then calls the context's closeEvent, if one was given. Pause and resume only call the
 * base class and leave its visibility unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class TipsPopupView : BaseView
    {

        private Text describeText;

        public override void InitOnce()
        {
            base.InitOnce();
            describeText = transform.Find("bg/describe").GetComponent<Text>();
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            describeText.text = LTLocalization.GetText(((TipsPopupContext)context).key);
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
            var tips = (TipsPopupContext)context;
            if(tips.closeEvent!=null)
                tips.closeEvent();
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
