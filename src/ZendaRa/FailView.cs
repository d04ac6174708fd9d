/*
 * Builds and runs the defeat screen. On entering, it plays the lose tone, shows itself, finds its
 * child buttons and label images, picks the label sprites for the current language, wires the
 * buttons and unpauses time. Three buttons store a target panel in the static
 * HomeSceneManager.viewType and then load the home scene. The statistics button stays in this
 * scene and pushes a StatisticalContext instead. OnExit and OnPause hide the root object, and
 * OnResume shows it again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace ZendaRa
{
    public class FailView : BaseView
    {
        private Button recruit;      //抽英雄
        private Button replace;      //替换技能
        private Button quit;         //退出
        private Button statistical;  //统计
        private Image recruitImg;       //抽英雄文字
        private Image featureImg;       //替换技能_文字
        private GameObject recruit_Global;
        private GameObject feature_Global;
        public FailView() : base()
        {
            
        }
        /// <summary>
        /// Looks up children by path relative to this transform. If a path does not match the
        /// prefab hierarchy, Find returns null and the following GetComponent call throws.
        /// </summary>
        void Init()
        {
            recruit = transform.Find("Recruit").GetComponent<Button>();
            replace = transform.Find("Replace").GetComponent<Button>();
            quit = transform.Find("Quit").GetComponent<Button>();
            statistical = transform.Find("Statistical").GetComponent<Button>();
            recruitImg = transform.Find("Recruit/Recruit").GetComponent<Image>();
            featureImg = transform.Find("Replace/Feature").GetComponent<Image>();
            recruit_Global = transform.Find("Recruit/Recruit_Global").gameObject;
            feature_Global = transform.Find("Replace/Feature_Global").gameObject;

            LanguageType type = LTLocalization.LanguageType;
            // Everything is reset to the localized-image state first, so each case only changes
            // what differs. For example, CN keeps both images visible with the cn sprites, while
            // any language other than CN or EN hides them and shows the _Global objects.
            recruitImg.gameObject.SetActive(true);
            featureImg.gameObject.SetActive(true);
            recruit_Global.SetActive(false);
            feature_Global.SetActive(false);
            switch (type)
            {
                case LanguageType.CN:
                    recruitImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_Recruit-hero");
                    featureImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/cn/cn_Fight-feature");
                    break;
                case LanguageType.EN:
                    recruitImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Recruit-hero");
                    featureImg.sprite = Resources.Load<Sprite>("Texture/LanguageProfile/en/Fight-feature");
                    break;
                default:
                    recruitImg.gameObject.SetActive(false);
                    featureImg.gameObject.SetActive(false);
                    recruit_Global.SetActive(true);
                    feature_Global.SetActive(true);
                    break;
            }
            // Resizes each image rect to its sprite's pixel size. This also runs in the default
            // case, where the images are hidden.
            recruitImg.SetNativeSize();
            featureImg.SetNativeSize();
        }
        void RegistButton()
        {
            // The static viewType is written before LoadScreen, so it already holds the chosen
            // panel when the scene switch starts.
            recruit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                HomeSceneManager.viewType = PushViewType.RecruitView;
                SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            });
            replace.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                HomeSceneManager.viewType = PushViewType.SkillReplace;
                SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            });
            // Quit follows the same pattern as the other navigation buttons, with CombatView as
            // the target panel.
            quit.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                HomeSceneManager.viewType = PushViewType.CombatView;
                SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            });
            // This button does not change scenes; it opens statistics as a new context in the
            // current scene.
            statistical.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new StatisticalContext());//统计界面
            });
    }
        /// <summary>
        /// Init and RegistButton run on every enter, so the lookups and sprite choice reflect the
        /// language at that moment.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            AudioManager.Instance.PlayTone(ToneType.UI_Lose);
            this.gameObject.SetActive(true);
            Init();
            RegistButton();
            // Time is unpaused only after the view is visible and wired.
            Singleton<TimeManager>.Instance.UnPause(1f);
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            this.gameObject.SetActive(false);
        }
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
