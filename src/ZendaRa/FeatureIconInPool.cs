/*
 * Fills a pooled icon for one candidate skill in the replace list. The index picks an id from
 * SkillReplaceView's skillReplaceIdList, the id picks the skill, and the skill's level picks the
 * level sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="FeatureIcon"/>
    /// </summary>
    public class FeatureIconInPool : ScrollPanelItem
    {
        private Image level;
        private Image photo;
        private Skill feature;
        private int featureId;
        private Sprite[] romaLevelSprite;

        public override void Init(int index)
        {
            base.Init(index);
            level = transform.Find("Level").GetComponent<Image>();
            photo = GetComponent<Image>();
            
            featureId = SkillReplaceView.Instance.skillReplaceIdList[index];
            romaLevelSprite = ZendaRaData.Instance.UISpriteArray.skillLevelSpriteArray;
            feature = StrategyGameData.Instance.skillArray[featureId];
            // Level 1 maps to sprite index 0.
            level.sprite = romaLevelSprite[feature.level - 1];
            level.SetNativeSize();
            photo.sprite = Resources.Load<Sprite>(feature.resourcePath);
        }
    }
}
