/*
 * Shows the recruitment help popup, which its return button closes. OnEnter first runs Register,
 * which finds the children and adds the return listener on the first call only. It then picks the
 * content by language: CN and EN show a localized image, while any other language hides that image
 * and shows four text blocks instead. Pause and resume only call the base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="HelpPopupContext"/>
    /// </summary>
    public class HelpPopupView : BaseView
    {
        //返回按钮
        private Button returnButton;
        //招募文本描述
        private Image describeImage;
        //招募文本描述
        private Text recruitmentText;
        //等级文本描述
        private Text levelText;
        //经验文本描述
        private Text describeText;
        //说明文本描述
        private Text describe1Text;
        //标志是否初始化
        private bool isInit;
        //路径
        private string path;

        //进入
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // Must come before the switch, which uses the fields Register assigns.
            Register();
            gameObject.SetActive(true);

            LanguageType type = LTLocalization.LanguageType;

            switch (type)
            {
                // In CN and EN the four text blocks are left alone, so they keep whatever state
                // they already had.
                case LanguageType.CN:
                    describeImage.gameObject.SetActive(true);
                    path = "Texture/LanguageProfile/cn/txt_recruit";
                    describeImage.sprite = Resources.Load<Sprite>(path);
                    describeImage.SetNativeSize();
                    break;
                case LanguageType.EN:
                    describeImage.gameObject.SetActive(true);
                    path = "Texture/LanguageProfile/en/txt_recruit";
                    describeImage.sprite = Resources.Load<Sprite>(path);
                    describeImage.SetNativeSize();
                    break;
                default:
                    describeImage.gameObject.SetActive(false);
                    recruitmentText.gameObject.SetActive(true);
                    levelText.gameObject.SetActive(true);
                    describeText.gameObject.SetActive(true);
                    describe1Text.gameObject.SetActive(true);
                    break;
            }
        }

        private void Register()
        {
            // The isInit guard keeps the lookups and the listener from being added again on each
            // enter.
            if (isInit)
            {
                return;
            }

            returnButton = transform.Find("return").GetComponent<Button>();
            describeImage = transform.Find("bg/Image").GetComponent<Image>();
            recruitmentText = transform.Find("bg/recruitment").GetComponent<Text>();
            levelText = transform.Find("bg/level").GetComponent<Text>();
            describeText = transform.Find("bg/describe").GetComponent<Text>();
            describe1Text = transform.Find("bg/describe1").GetComponent<Text>();

            returnButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Closing the popup plays the click tone and pops this context.
                ContextManager.Instance.Pop();
            });

            isInit = true;
        }

        //退出
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        //暂停（上面弹出视图）
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        //继续（上面弹出视图消失，重新练级）
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }
    }
}
