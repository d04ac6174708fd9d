/*
 * Context for the hero dismissal popup; it holds the character to dismiss and stores itself in the
 * static Instance, which the view reads on enter.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// <see cref="HeroFirePopupView"/>
    /// </summary>
    public class HeroFirePopupContext : BaseContext
    {
        //静态类对象
        public static HeroFirePopupContext Instance;
        //武将数据
        public CharacterData characterData;

        public HeroFirePopupContext(CharacterData characterData) : base(UIManager.Instance.GetUIType("HeroFirePopupView"))
        {
            // Assigned in the constructor, so when several contexts are created, the newest one is
            // the one the view sees.
            Instance = this;
            this.characterData = characterData;
        }
    }
}
