/*
 * One reusable cell of a loop scroll list, showing the hero that SkillReplaceView returns for the
 * cell's index: photo, quality frame and an in-team mark. Awake refreshes with index 0, and Init
 * later refreshes again with the real index. A click makes the hero current on SkillReplaceView
 * and updates that view's photo, skill, in-team mark and buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
	public class CharacterItemView : LoopScrollRectItem
	{
		private int index;

		private CharacterData characterData;

		private Button button;

		private Image photo;

		private Image qualityBox;

		private GameObject combat;

		private GameObject lightBox;

		private SkillReplaceView skillReplaceView;

		private void Awake()
		{
			this.button = base.GetComponent<Button>();
			this.photo = base.transform.Find("Photo").GetComponent<Image>();
			this.qualityBox = base.transform.Find("QualityBox").GetComponent<Image>();
			this.combat = base.transform.Find("Combat").gameObject;
			this.lightBox = base.transform.Find("LightBox").gameObject;
			this.skillReplaceView = SkillReplaceView.Instance;
			this.Refresh();
		}

		private void Refresh()
		{
			this.characterData = this.skillReplaceView.GetCharacterByIndex(this.index);
			if (this.skillReplaceView.isInTeam(this.characterData))
			{
				this.combat.SetActive(true);
			}
			else
			{
				this.combat.SetActive(false);
			}
			// heroLevel is cast to an int and used as an index into qualityBoxArray, so each level
			// needs a matching sprite.
			this.qualityBox.sprite = ZendaRaData.Instance.UISpriteArray.qualityBoxArray[(int)this.characterData.heroLevel];
			this.lightBox.SetActive(false);
			this.photo.sprite = Resources.Load<Sprite>(this.characterData.profileSpritePath);
			// Cells are reused and Refresh runs on every Init, so the old handler is removed
			// first; otherwise one click would run the handlers of earlier heroes too.
			this.button.onClick.RemoveAllListeners();
			this.button.onClick.AddListener(delegate
			{
				AudioManager.Instance.PlayTone(ToneType.UI_Click);
				this.skillReplaceView.SetCurrentCharacter(this.characterData);
				// -1 means the hero has no skill; any other Skill0 value is used directly as a
				// position in skillArray.
				if (this.characterData.Skill0 == -1)
				{
					SkillReplaceView.Instance.currentFeature = null;
				}
				else
				{
					SkillReplaceView.Instance.currentFeature = StrategyGameData.Instance.skillArray[this.characterData.Skill0];
				}
				SkillReplaceView.Instance.photo.sprite = this.photo.sprite;
				if (SkillReplaceView.Instance.isInTeam(this.characterData))
				{
					SkillReplaceView.Instance.combat.SetActive(true);
				}
				else
				{
					SkillReplaceView.Instance.combat.SetActive(false);
				}
				SkillReplaceView.Instance.RefreshButton();
			});
		}

		public override void Init(int index)
		{
			base.Init(index);
			this.index = index;
			this.Refresh();
		}
	}
}
