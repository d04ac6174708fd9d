/*
 * Context for the CharacterInfoView UI type; the constructor stores the character and publishes
 * itself in the static Instance, replacing any earlier one.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZendaRa
{
    public class CharacterInfoContext : BaseContext
    {
        public static CharacterInfoContext Instance;

        public CharacterData characterData;

        public CharacterInfoContext(CharacterData characterData) : base(UIManager.Instance.GetUIType("CharacterInfoView"))
        {
            Instance = this;
            this.characterData = characterData;
        }
    }
}
