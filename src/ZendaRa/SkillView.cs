/*
 * Fills a skill card from a BasicAttackData: icon, localized name and description, and an attack
 * category label; Awake finds the child elements, so Init must run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class SkillView : MonoBehaviour
    {
        private Image icon;
        private Text nameText;
        private Text describe;
        private Text type;

        private void Awake()
        {
            icon = transform.Find("Icon").GetComponent<Image>();
            nameText = transform.Find("Name").GetComponent<Text>();
            describe = transform.Find("Describe").GetComponent<Text>();
            type = transform.Find("BG/SkillCat").GetComponent<Text>();
        }

        public void Init(BasicAttackData basicAttackData)
        {
            // Integer addition happens before the string append, so attackId 3 gives keys 268 and
            // 289.
            nameText.text = LTLocalization.GetText(basicAttackData.attackId + 265 + string.Empty);//265
            describe.text = LTLocalization.GetText(basicAttackData.attackId + 286 + string.Empty);//286
            icon.sprite = Resources.Load<Sprite>(basicAttackData.resourcePath);
            // Other attack types leave the category text unchanged.
            switch (basicAttackData.attackType)
            {
                case AttackType.NORMAL:
                    type.text = "NORMAL ATTACK";
                    break;
                case AttackType.ENERGY:
                    type.text = "SLAY";
                    break;
                case AttackType.MANUAL:
                    type.text = "SPECIAL";
                    break;
            }
        }
    }
}
