/*
 * Settings screen: InitOnce finds the switch icons and wires the buttons, and each switch button
 * flips its setting and then calls Refresh to redraw the on/off icons. OnEnter shows the view and
 * redraws it, and OnExit hides it. Clear empties the save and reloads the loader scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// Settings from the main menu: the music, sound and notification switches, and clearing the
    /// save, after which the game boots again from the loader scene.
    /// </summary>
    public class SettingView : BaseView
    {
        private GameObject musicOn;
        private GameObject musicOff;
        private GameObject soundOn;
        private GameObject soundOff;
        private GameObject notificationOn;
        private GameObject notificationOff;

        /// <summary>
        /// ContextManager calls this once, before the first OnEnter. Every path must exist in the
        /// prefab, or Find returns null and the line throws.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();
            musicOn = transform.Find("Music/Switch1/MusicOn").gameObject;
            musicOff = transform.Find("Music/Switch1/MusicOff").gameObject;
            soundOn = transform.Find("Sound/Switch2/SoundOn").gameObject;
            soundOff = transform.Find("Sound/Switch2/SoundOff").gameObject;
            notificationOn = transform.Find("Notification/Switch3/NotificationOn").gameObject;
            notificationOff = transform.Find("Notification/Switch3/NotificationOff").gameObject;

            // Pop calls OnExit here, which hides this view, and then resumes the view below.
            AddClick("return", () => ContextManager.Instance.Pop());
            AddClick("Music/Switch1/Button", () =>
            {
                // Each switch writes the new value first, so Refresh draws the state that was just
                // saved.
                AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
                Refresh();
            });
            AddClick("Sound/Switch2/Button", () =>
            {
                AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
                Refresh();
            });
            AddClick("Notification/Switch3/Button", () =>
            {
                ZendaRaFramework.Instance.NotificationSwitch = !ZendaRaFramework.Instance.NotificationSwitch;
                Refresh();
            });
            AddClick("Clear", () =>
            {
                // The save is emptied before the scene changes, so the next boot starts from an
                // empty save.
                StrategyGameData.Instance.ClearGameData();
                // The loaded data asset still holds the old values: unloaded, it is read afresh
                // by the new framework the loader scene's start makes, over the emptied save.
                Resources.UnloadAsset(StrategyGameData.Instance);
                // The scene is loaded by name, not through SMSceneManager, so that manager's scene
                // record is not updated.
                SceneManager.LoadScene("LoaderScene");
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // The view hides itself in OnExit, so it must show itself here on every entry.
            gameObject.SetActive(true);
            Refresh();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        private void AddClick(string path, UnityEngine.Events.UnityAction action)
        {
            transform.Find(path).GetComponent<Button>().onClick.AddListener(() =>
            {
                // The tone plays before the action runs, so on Clear it is heard before the scene
                // load.
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                action();
            });
        }

        private void Refresh()
        {
            // Each pair is set to opposite values, so only one icon of each switch is shown.
            musicOn.SetActive(AudioManager.Instance.MusicStatus);
            musicOff.SetActive(!AudioManager.Instance.MusicStatus);
            soundOn.SetActive(AudioManager.Instance.SoundStatus);
            soundOff.SetActive(!AudioManager.Instance.SoundStatus);
            notificationOn.SetActive(ZendaRaFramework.Instance.NotificationSwitch);
            notificationOff.SetActive(!ZendaRaFramework.Instance.NotificationSwitch);
        }
    }
}
