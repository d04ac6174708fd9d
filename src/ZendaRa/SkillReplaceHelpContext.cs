/*
 * Context that opens SkillReplaceHelpView and carries no data.
 */
namespace ZendaRa
{
    public class SkillReplaceHelpContext : BaseContext
    {
        public SkillReplaceHelpContext() : base(Singleton<UIManager>.Instance.GetUIType("SkillReplaceHelpView")) { }
    }
}
