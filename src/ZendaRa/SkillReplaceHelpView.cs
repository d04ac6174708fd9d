/*
 * Shows a help panel built from seven localized lines, with a return button that pops its context;
 * the view destroys itself on exit.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZendaRa
{
    public class SkillReplaceHelpView : BaseView
    {
        Button quit;
        Text content;
        public SkillReplaceHelpView()
        {

        }

        /// <summary>
        /// Wired on each OnEnter; the click plays the UI tone and pops the current context.
        /// </summary>
        void RegistButton()
        {
            quit.onClick.AddListener(() =>
            {
               AudioManager.Instance.PlayTone(ToneType.UI_Click);
               Singleton<ContextManager>.Instance.Pop();
            });
        }


        public override void InitOnce()
        {
            base.InitOnce();
            quit=transform.Find("BG/Return").GetComponent<Button>();
            content=transform.Find("BG/Content").GetComponent<Text>();
            // Keys 111 to 117 are joined in order with newline characters, one line each.
            content.text = LTLocalization.GetText("111")
                         + '\n' + LTLocalization.GetText("112")
                         + '\n' + LTLocalization.GetText("113")
                         + '\n' + LTLocalization.GetText("114")
                         + '\n' + LTLocalization.GetText("115")
                         + '\n' + LTLocalization.GetText("116") + '\n' + LTLocalization.GetText("117");

            // Only Chinese enlarges the text by 1.2 and resizes its rect; other languages keep the
            // prefab layout.
            switch (LTLocalization.LanguageType)
            {
                case LanguageType.CN:
                    content.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                    content.GetComponent<RectTransform>().sizeDelta = new Vector2(-250, 230);
                    break;
                default:
                    break;
            }

        }




        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            RegistButton();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Exiting destroys the game object rather than hiding it, unlike SignInPopupView, so
            // this panel is not kept for reuse.
            Destroy(gameObject);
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
