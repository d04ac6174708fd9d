/*
 * Context that opens SkillReplaceView for one character and exposes the most recently built
 * instance through a static field.
 */
namespace ZendaRa
{
    public class SkillReplaceContext : BaseContext
    {
        public static SkillReplaceContext Instance;
        public CharacterData characterData;
        public SkillReplaceContext(CharacterData characterData) : base(Singleton<UIManager>.Instance.GetUIType("SkillReplaceView"))
        {
            Instance = this;
            this.characterData = characterData;
        }
    }
}
