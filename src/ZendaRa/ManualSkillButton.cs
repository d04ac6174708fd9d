/*
 * Drives the button for one character's manual attack. Init loads the attack icon, keeps the
 * character's cooldown arrays, subscribes to the character-death event and wires the click to
 * enable the manual attack. Refresh reads the ManualAttack slot of those arrays to show the
 * countdown, the fill mask and the button. Once the matching character dies, the button is locked
 * and the listener removed.
 */
namespace ZendaRa
{
	using UnityEngine;
	using UnityEngine.UI;
	public class ManualSkillButton : MonoBehaviour
	{
		#region UI组件
		private Image skillMask;
		private Text timeText;
		private Button button;
		#endregion

		private Character character;
		private float[] coolDownTimers;
		private float[] coolDownTimes;
		private bool characterIsDead;

		public void Init(Character character)
		{
			skillMask = transform.GetChild(0).GetComponent<Image>();
			timeText = transform.GetChild(0).GetChild(0).GetComponent<Text>();
			button = transform.GetChild(1).GetComponent<Button>();
			Sprite sprite = Resources.Load<Sprite>(StrategyGameData.Instance.attackDataArray[StrategyGameData.Instance.
			    characterDataArray[character.CharacterId].ManualAttackID].resourcePath);
			this.GetComponent<Image>().sprite = sprite;
			skillMask.sprite = sprite;
			button.GetComponent<Image>().sprite = sprite;

			this.character = character;
			// The arrays are held by reference, so Refresh reads the character's live timers.
			coolDownTimers = character.BasicAttacks.CooldownTimers;
			coolDownTimes = character.BasicAttacks.CoolDownTimes;
			// The event is raised for any character; OnCharacterDead filters by sender.
			Singleton<XJEventManager>.Instance.AddListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
			characterIsDead = false;
			button.onClick.AddListener(delegate()
			{
				AudioManager.Instance.PlayTone(ToneType.UI_Click);
				character.BasicAttacks.SetManualAttackAvailable();
				button.gameObject.SetActive(false);
			});
			
		}

		public void Refresh()
		{
			if (!characterIsDead)
			{
				if (coolDownTimers[(int)BasicAttacks.AttackTypeIndex.ManualAttack] > 0)
				{
					// The count is the truncated remaining time plus one, e.g. 2.3 seconds left
					// shows 3, and exactly 2.0 also shows 3.
					timeText.text = (int)(coolDownTimers[(int)BasicAttacks.AttackTypeIndex.ManualAttack] + 1) + string.Empty;
					// The mask fills from 0 toward 1 as the cooldown runs out, e.g. 3 of 10
					// seconds left gives 0.7.
					skillMask.fillAmount = 1 - coolDownTimers[(int)BasicAttacks.AttackTypeIndex.ManualAttack] / 
						coolDownTimes[(int)BasicAttacks.AttackTypeIndex.ManualAttack];
					button.gameObject.SetActive(false);
				}
				else
				{
					timeText.text = string.Empty;
					button.gameObject.SetActive(true);
				}
				// In the SPECIAL state the button stays hidden whatever the cooldown.
				if (character.State == CharacterState.SPECIAL)
				{
					button.gameObject.SetActive(false);
					if (coolDownTimers[(int)BasicAttacks.AttackTypeIndex.ManualAttack] <= 0)
					{
						skillMask.fillAmount = 0;
					}
				}
			}
		}

		private void OnCharacterDead(object sender, System.EventArgs e)
		{
			if (this.character == (Character)sender)
			{
				characterIsDead = true;
				LockSkillButton();
				Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
			}
		}

		private void OnDestroy()
		{
			Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
		}

		private void LockSkillButton()
		{
			skillMask.fillAmount = 0;
			button.gameObject.SetActive(false);
			timeText.text = string.Empty;
		}
	}
}
