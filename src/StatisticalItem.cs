/*
 * Shows one character's row on the battle statistics screen. Awake caches the portrait, frame,
 * three slider/text pairs and two medal images by child path. Init then fills them from the
 * character's data and the shared maxima on StatisticalView. AddMedal_Output or AddMedal_Suffer
 * can afterwards reveal a medal. Init relies on Awake having run first, since it writes into the
 * cached components.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class StatisticalItem : MonoBehaviour
{
	#region UI组件
	private Image photo;
	private Image box;
	private Slider entry1Slider;
	private Slider entry2Slider;
	private Slider entry3Slider;
	private Text entry1Text;
	private Text entry2Text;
	private Text entry3Text;
	private Image medal1;
	private Image medal2;
	#endregion

	private CharacterData characterData;

	/// <summary>
	/// Child paths must match the prefab hierarchy; a missing child makes Find return null and the
	/// chained GetComponent call throw.
	/// </summary>
	private void Awake()
	{
		photo = transform.Find("Character/Photo").GetComponent<Image>();
		box = transform.Find("Character/Box").GetComponent<Image>();

		entry1Slider = transform.Find("Entry1/Slider").GetComponent<Slider>();
		entry2Slider = transform.Find("Entry2/Slider").GetComponent<Slider>();
		entry3Slider = transform.Find("Entry3/Slider").GetComponent<Slider>();

		entry1Text = transform.Find("Entry1/Data").GetComponent<Text>();
		entry2Text = transform.Find("Entry2/Data").GetComponent<Text>();
		entry3Text = transform.Find("Entry3/Data").GetComponent<Text>();

		medal1 = transform.Find("LinearLayout/Medal1").GetComponent<Image>();
		medal2 = transform.Find("LinearLayout/Medal2").GetComponent<Image>();
	}

	public void Init(int characterId, int surviveTime, int output, int outputPercent, int suffer, int sufferPercent)
	{
		characterData = StrategyGameData.Instance.characterDataArray[characterId];

		// The hero level's integer value indexes the frame sprite array, so every level in use
		// needs a sprite at that position.
		box.sprite = StatisticalView.Instance.boxSprites[(int)characterData.heroLevel];
		photo.sprite = Resources.Load<Sprite>(characterData.profileSpritePath);
		entry1Text.text = surviveTime + "s";
		entry2Text.text = output + "(" + outputPercent + "%)";
		entry3Text.text = suffer + "(" + sufferPercent + "%)";
		// A zero total paired with 100 percent is shown as 0%, e.g. output 0 at 100 displays
		// "0(0%)" instead of "0(100%)".
		if (output == 0 && outputPercent == 100)
		{
			entry2Text.text = output + "(" + 0 + "%)";
		}
		if (suffer == 0 && sufferPercent == 100)
		{
			entry3Text.text = suffer + "(" + 0 + "%)";
		}
		// Each bar is scaled against the largest value held by the statistics view, e.g. 30
		// seconds against a maximum of 60 sets the slider to 0.5.
		entry1Slider.value = ((float)surviveTime) / StatisticalView.Instance.maxTime;
		entry2Slider.value = ((float)output) / StatisticalView.Instance.maxOutput;
		entry3Slider.value = ((float)suffer) / StatisticalView.Instance.maxSuffer;


		// Medals start hidden; only a later AddMedal call shows one.
		medal1.gameObject.SetActive(false);
		medal2.gameObject.SetActive(false);
	}

	public void AddMedal_Output()
	{
		medal1.sprite = ZendaRaData.Instance.UISpriteArray.statisticalSpriteArray[0];
		medal1.gameObject.SetActive(true);
	}

	public void AddMedal_Suffer()
	{
		medal2.sprite = ZendaRaData.Instance.UISpriteArray.statisticalSpriteArray[1];
		medal2.gameObject.SetActive(true);
	}
    
}
