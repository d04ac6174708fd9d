/*
 * Runs the in-battle pause screen. OnEnter looks up its switches and buttons, paints the music and
 * sound toggles from AudioManager and attaches click handlers; OnExit destroys the view object.
 * Continue pops the context, calls TogglePause(true) and restores the fight's stored game speed.
 * Return performs the same pop and toggle but resets speed to 1, calls AnimationOpenAndStop(false)
 * and loads the home scene.
 */
namespace ZendaRa
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	public class PauseView : BaseView
	{
		#region UI组件
		private Button music;
		private Button sound;
		private GameObject musicOn;
		private GameObject musicOff;
		private GameObject soundOn;
		private GameObject soundOff;
		private Button continueBtn;
		private Button returnBtn;
		private Text quitGame;
		
		#endregion

		public override void OnEnter(BaseContext context)
		{
			base.OnEnter(context);
			
			// Init must come before RegistButton, because the handlers attach to the buttons Init
			// finds.
			Init();
			RegistButton();
		}

		public override void OnExit(BaseContext context)
		{
			base.OnExit(context);
			
			// Exiting destroys the whole view object rather than hiding it.
			Destroy(this.gameObject);
		}

		public override void OnPause(BaseContext context)
		{
			base.OnPause(context);
			// 暂停界面，不做逻辑
		}

		public override void OnResume(BaseContext context)
		{
			base.OnResume(context);
			// 继续界面，不做逻辑
		}

		private void Init()
		{
			musicOn = transform.Find("Music/Switch1/MusicOn").gameObject;
			musicOff = transform.Find("Music/Switch1/MusicOff").gameObject;

		    soundOn = transform.Find("Sound/Switch2/SoundOn").gameObject;
		    soundOff = transform.Find("Sound/Switch2/SoundOff").gameObject;

		    music = transform.Find("Music/Switch1/Button").GetComponent<Button>();
		    sound = transform.Find("Sound/Switch2/Button").GetComponent<Button>();
		    continueBtn = transform.Find("Continue").GetComponent<Button>();
		    returnBtn = transform.Find("Return").GetComponent<Button>();
		    quitGame = transform.Find("Return/Text").GetComponent<Text>();
			

		    RefreshMusicButton();
		    RefreshSoundButton();

		}

		public void RegistButton()
		{
			music.onClick.AddListener(delegate
			{
				// Each toggle flips the stored setting first, then redraws the on/off icons from
				// the new value.
				AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
				RefreshMusicButton();
			});
			sound.onClick.AddListener(delegate
			{
				AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
				RefreshSoundButton();
			});
			returnBtn.onClick.AddListener(delegate
			{
				Singleton<ContextManager>.Instance.Pop();
				TimeManager.Instance.TogglePause(true);
				FightView.Instance.SetGameSpeed(1);
				// Speed and animation are reset before the battle scene is left.
				CharacterLoader.Instance.AnimationOpenAndStop(false);
				HomeSceneManager.viewType = PushViewType.HomeSceneView;
				SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			});
			continueBtn.onClick.AddListener(delegate
			{
				Singleton<ContextManager>.Instance.Pop();
				TimeManager.Instance.TogglePause(true);
				FightView.Instance.SetGameSpeed(FightView.Instance.gameSpeed);
				
			});
		

		}

		/// <summary>
		/// Exactly one of the on/off objects is active, matching MusicStatus.
		/// </summary>
		public void RefreshMusicButton()
		{
			if (AudioManager.Instance.MusicStatus)
			{
				musicOn.SetActive(true);
				musicOff.SetActive(false);
			}
			else
			{
				musicOn.SetActive(false);
				musicOff.SetActive(true);
			}
		}

		public void RefreshSoundButton()
		{
			if (AudioManager.Instance.SoundStatus)
			{
				soundOn.SetActive(true);
				soundOff.SetActive(false);
			}
			else
			{
				soundOn.SetActive(false);
				soundOff.SetActive(true);
			}
		}
	}
}
