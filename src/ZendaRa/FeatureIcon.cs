/*
 * Shows one of a character's four skill slots as a clickable icon and keeps it in step with the
 * skill replace screen held in the SkillReplaceView singleton. Init caches child components and
 * rewires the click handler. It then loads the shared level sprites, the skill table and the blank
 * icon, and calls Refresh to fill the slot. A click records the slot and its skill in the
 * singleton, rebuilds the replacement list, clears every highlight and then lights this icon. On
 * Init, an icon whose slot matches the singleton's current slot lights itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="FeatureIconInPool"/>
    /// </summary>
    public class FeatureIcon : ScrollPanelItem
    {
        /// <summary>
        /// Highlight object, assigned by Init and toggled by SetChoose; calling SetChoose before
        /// Init throws.
        /// </summary>
        public GameObject light;

        private Text skillName;
        private Image level;
        private Button button;
        private Image photo;
        private CharacterData characterData;
        private int slotIndex;
        private Skill[] skillArray;
        private Sprite[] romaLevelSprite;

        private string blankIconPath = "Texture/SkillProfile/icon_blank";
        private Sprite blank;

        private Skill currentFeature;

        /// <summary>
        /// Must run before Refresh or SetChoose, since it assigns the fields they read; it returns
        /// this so the call can be chained.
        /// </summary>
        public FeatureIcon Init(CharacterData characterData, int slotIndex)
        {
            light = transform.Find("Light").gameObject;
            skillName = transform.Find("Name").GetComponent<Text>();
            level = transform.Find("Level").GetComponent<Image>();
            button = GetComponent<Button>();
            photo = GetComponent<Image>();

            button.enabled = true;
            // Clearing first keeps exactly one handler on the button when the same item is
            // initialised again.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                SkillReplaceView.Instance.currentFeature = this.currentFeature;
                SkillReplaceView.Instance.currentSlotIndex = slotIndex;
                if (currentFeature != null)
                {
                    // The current skill id is passed so the list can be built around it; an empty
                    // slot passes -1.
                    SkillReplaceView.Instance.skillReplace.RefreshSkillReplaceList(characterData, currentFeature.skillId);
                }
                else
                {
                    SkillReplaceView.Instance.skillReplace.RefreshSkillReplaceList(characterData, -1);
                }
                SkillReplaceView.Instance.RefreshButton();
                // All highlights are cleared before this icon's SetChoose(true), so only the
                // clicked icon stays lit.
                SkillReplaceView.Instance.ClearAllLightFeature();
                SkillReplaceView.Instance.SetScrollLocation();

                SetChoose(true);

            });

            SetChoose(false);
            romaLevelSprite = ZendaRaData.Instance.UISpriteArray.skillLevelSpriteArray;
            skillArray = StrategyGameData.Instance.skillArray;

            // The new Sprite only supplies the Sprite type for the non-generic Resources.Load, and
            // the loaded asset then replaces it.
            blank = new Sprite();
            blank = Resources.Load(blankIconPath, blank.GetType()) as Sprite;
            this.characterData = characterData;
            this.slotIndex = slotIndex;
            // Refresh reads characterData, skillArray, romaLevelSprite and blank, so it must come
            // after they are set.
            Refresh(slotIndex);

            // This is checked after Refresh because Refresh sets currentFeature and clears the
            // highlight.
            if (SkillReplaceView.Instance.currentSlotIndex == slotIndex)
            {
                SetChoose(true);
                SkillReplaceView.Instance.currentFeature = currentFeature;
            }
            return this;
        }

        //刷新界面
        public void Refresh(int slotIndex)
        {
            // Slots 0 to 3 map to Skill0 to Skill3, and any other index only clears the highlight;
            // the icon always starts unlit.
            SetChoose(false);
            switch (slotIndex)
            {
                case 0:
                    // -1 marks an empty slot: the level badge is hidden, the name is blank, the
                    // icon shows the blank sprite and no feature is current.
                    if (characterData.Skill0 == -1)
                    {
                        level.gameObject.SetActive(false);
                        skillName.text = string.Empty;
                        photo.sprite = blank;
                        currentFeature = null;
                    }
                    else
                    {
                        level.gameObject.SetActive(true);
                        // The integer sum is formed before the string append, so a Skill0 of 5
                        // gives the localization key "127".
                        skillName.text = LTLocalization.GetText(122+characterData.Skill0 + string.Empty);
                        // Levels are 1-based, so level 1 uses sprite index 0.
                        level.sprite = romaLevelSprite[skillArray[characterData.Skill0].level - 1];
                        level.SetNativeSize();
                        photo.sprite = Resources.Load<Sprite>(skillArray[characterData.Skill0].resourcePath);
                        currentFeature = skillArray[characterData.Skill0];
                    }
                    break;
                case 1:
                    if (characterData.Skill1 == -1)
                    {
                        level.gameObject.SetActive(false);
                        skillName.text = string.Empty;
                        photo.sprite = blank;
                        currentFeature = null;
                    }
                    else
                    {
                        level.gameObject.SetActive(true);
                        skillName.text = LTLocalization.GetText(122+characterData.Skill1 + string.Empty);
                        level.sprite = romaLevelSprite[skillArray[characterData.Skill1].level - 1];
                        level.SetNativeSize();
                        photo.sprite = Resources.Load<Sprite>(skillArray[characterData.Skill1].resourcePath);
                        currentFeature = skillArray[characterData.Skill1];
                    }
                    break;
                case 2:
                    if (characterData.Skill2 == -1)
                    {
                        level.gameObject.SetActive(false);
                        skillName.text = string.Empty;
                        photo.sprite = blank;
                        currentFeature = null;
                    }
                    else
                    {
                        level.gameObject.SetActive(true);
                        skillName.text = LTLocalization.GetText(122+characterData.Skill2 + string.Empty);
                        level.sprite = romaLevelSprite[skillArray[characterData.Skill2].level - 1];
                        level.SetNativeSize();
                        photo.sprite = Resources.Load<Sprite>(skillArray[characterData.Skill2].resourcePath);
                        currentFeature = skillArray[characterData.Skill2];
                    }
                    break;
                case 3:
                    if (characterData.Skill3 == -1)
                    {
                        level.gameObject.SetActive(false);
                        skillName.text = string.Empty;
                        photo.sprite = blank;
                        currentFeature = null;
                    }
                    else
                    {
                        level.gameObject.SetActive(true);
                        skillName.text = LTLocalization.GetText(122+characterData.Skill3 + string.Empty);
                        level.sprite = romaLevelSprite[skillArray[characterData.Skill3].level - 1];
                        level.SetNativeSize();
                        photo.sprite = Resources.Load<Sprite>(skillArray[characterData.Skill3].resourcePath);
                        currentFeature = skillArray[characterData.Skill3];
                    }
                    break;
                default:
                    break;
            }
        }

        //设置是否为选中素材
        public void SetChoose(bool choose)
        {
            // True shows the highlight object and false hides it.
            if (choose)
            {
                light.SetActive(true);
            }
            else
            {
                light.SetActive(false);

            }
        }
    }
}
