/*
 * Mission-select screen with buttons for the bounty, endless and deathmatch modes, plus a quit
 * button that pops the context stack. Awake caches the children and picks the localized titles,
 * Start wires the clicks once, and each OnEnter unlocks modes according to the profile's
 * MissionDay. Pause hides the screen and resume shows it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZendaRa
{
    public class MissionView : BaseView
    {
        private Button quit;
        private Button bounty_btn;
        private Button endless_btn;
        private Button death_btn;

        GameObject bountyTip;
        GameObject endlessTip;
        Image bounty_img;
        Image endless_img;

        Image bounty_Title;
        Image endless_Title;
        Image death_Title;

        GameObject bounty_Title_Global;
        GameObject endless_Title_Global;
        GameObject death_Title_Global;

        StrategyGameProfile profile;
        /// <summary>
        /// Sprites for unlocked buttons: slot 0 is for bounty and slot 1 is for endless.
        /// </summary>
        Sprite[] sprites;
        int missionDay;

        private void Awake()
        {
            quit = transform.Find("Quit").GetComponent<Button>();
            bounty_btn = transform.Find("MissionViewBG/BGYellow/Bounty").GetComponent<Button>();
            endless_btn = transform.Find("MissionViewBG/BGYellow/Endless").GetComponent<Button>();
            death_btn = transform.Find("MissionViewBG/BGYellow/Death").GetComponent<Button>();

            bountyTip = transform.Find("MissionViewBG/BGYellow/Bounty/Tip").gameObject;
            endlessTip = transform.Find("MissionViewBG/BGYellow/Endless/Tip").gameObject;
            bounty_img = transform.Find("MissionViewBG/BGYellow/Bounty").GetComponent<Image>();
            endless_img = transform.Find("MissionViewBG/BGYellow/Endless").GetComponent<Image>();

            bounty_Title = transform.Find("MissionViewBG/BGYellow/Bounty/Title").GetComponent<Image>();
            endless_Title = transform.Find("MissionViewBG/BGYellow/Endless/Title").GetComponent<Image>();
            death_Title = transform.Find("MissionViewBG/BGYellow/Death/Title").GetComponent<Image>();

            bounty_Title_Global = transform.Find("MissionViewBG/BGYellow/Bounty/Title_Global").gameObject;
            endless_Title_Global = transform.Find("MissionViewBG/BGYellow/Endless/Title_Global").gameObject;
            death_Title_Global = transform.Find("MissionViewBG/BGYellow/Death/Title_Global").gameObject;

            // Chinese and English load per-language title sprites. Any other language hides those
            // titles and shows the Title_Global objects instead.
            switch (LTLocalization.LanguageType)
            {
                case LanguageType.CN:
                    endless_Title.gameObject.SetActive(true);
                    bounty_Title.gameObject.SetActive(true);
                    death_Title.gameObject.SetActive(true);

                    bounty_Title_Global.SetActive(false);
                    endless_Title_Global.SetActive(false);
                    death_Title_Global.SetActive(false);

                    bounty_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/BOUNTY-MISSIONS");
                    death_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/DEATHMATCH");
                    endless_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/ENDLESS-MODE");
                    break;
                case LanguageType.EN:
                    endless_Title.gameObject.SetActive(true);
                    bounty_Title.gameObject.SetActive(true);
                    death_Title.gameObject.SetActive(true);

                    bounty_Title_Global.SetActive(false);
                    endless_Title_Global.SetActive(false);
                    death_Title_Global.SetActive(false);

                    bounty_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/BOUNTY-MISSIONS");
                    death_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/DEATHMATCH");
                    endless_Title.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/ENDLESS-MODE");
                    break;
                default:
                    bounty_Title.gameObject.SetActive(false);
                    death_Title.gameObject.SetActive(false);
                    endless_Title.gameObject.SetActive(false);

                    bounty_Title_Global.SetActive(true);
                    endless_Title_Global.SetActive(true);
                    death_Title_Global.SetActive(true);
                    break;
            }

            // Runs for every language, including when the titles are hidden.
            bounty_Title.SetNativeSize();
            endless_Title.SetNativeSize();
            death_Title.SetNativeSize();
        }

        private void Start()
        {
            // Listeners are added once in Start, so OnEnter can run many times without duplicating
            // them.
            quit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Pop();
            });
            
            bounty_btn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new BountyMissionContext());
            });

            endless_btn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new EndlessModeContext());
            });

            // Deathmatch only plays the click sound and pushes no context.
            death_btn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            this.gameObject.SetActive(true);
            // The profile and sprite array are fetched on each entry, so MissionDay is current.
            profile = StrategyGameData.Instance.profile;
            sprites = ZendaRaData.Instance.UISpriteArray.missonSpriteArray;
            missionDay = profile.MissionDay;
           
            // Bounty unlocks from MissionDay 9: the tip is hidden, the unlocked sprite is swapped
            // in and the button is enabled. Nothing here locks it again.
            if (missionDay>=9)
            {
                bountyTip.SetActive(false);
                bounty_img.sprite = sprites[0];
                bounty_btn.interactable = true;
            }

            // Endless unlocks the same way from MissionDay 29, so days 9 to 28 unlock only bounty.
            if (missionDay >= 29)
            {
                endlessTip.SetActive(false);
                endless_img.sprite = sprites[1];
                endless_btn.interactable = true;
            }
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hidden while another screen sits on top, and shown again on resume.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            this.gameObject.SetActive(false);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            this.gameObject.SetActive(true);
        }
    }
}
