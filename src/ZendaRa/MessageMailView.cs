/*
 * Shows one message image, chosen by the index of the latest MessageMailContext, with a Chinese or
 * default-language variant. The view reads MessageMailContext.Instance rather than the context
 * passed to OnEnter, so it depends on that context being the one constructed last.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class MessageMailView : BaseView
    {
        private Image mainImage;
        string path;
        public override void InitOnce()
        {
            base.InitOnce();
            mainImage = transform.Find("Image").GetComponent<Image>();

            // Screens with an aspect under 1.46 show the image at 80 percent scale, and all others
            // show it at full size.
            if (Utility.DeviceAspect < 1.46f)
            {
                mainImage.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
            else
            {
                mainImage.transform.localScale = Vector3.one;
            }
            
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // Remaps the index in place: 11 to 13 become 0 to 2, 14 to 19 become 5 to 10, and any
            // other value is kept. No result falls in 11 to 19, so entering again with the same
            // context leaves the index unchanged.
            switch (MessageMailContext.Instance.index)
            {
                case 11:
                    MessageMailContext.Instance.index = 0;
                    break;
                case 12:
                    MessageMailContext.Instance.index = 1;
                    break;
                case 13:
                    MessageMailContext.Instance.index = 2;
                    break;
                case 14:
                    MessageMailContext.Instance.index = 5;
                    break;
                case 15:
                    MessageMailContext.Instance.index = 6;
                    break;
                case 16:
                    MessageMailContext.Instance.index = 7;
                    break;
                case 17:
                    MessageMailContext.Instance.index = 8;
                    break;
                case 18:
                    MessageMailContext.Instance.index = 9;
                    break;
                case 19:
                    MessageMailContext.Instance.index = 10;
                    break;
            }

            // The index becomes part of the resource name. For example, index 11 is remapped to 0
            // and loads "Texture/MessageProflie/cn_boss0" in Chinese.
            switch (LTLocalization.LanguageType)
            {
                case LanguageType.CN:
                    path = "Texture/MessageProflie/cn_boss" + MessageMailContext.Instance.index;
                    mainImage.sprite = Resources.Load<Sprite>(path);
                    mainImage.SetNativeSize();
                    break;
                default:
                    path = "Texture/MessageProflie/en_boss" + MessageMailContext.Instance.index;
                    mainImage.sprite = Resources.Load<Sprite>(path);
                    mainImage.SetNativeSize();
                    break;
            }
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Pause and resume leave the object active, so the image stays visible under a pushed
        /// screen.
        /// </summary>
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
