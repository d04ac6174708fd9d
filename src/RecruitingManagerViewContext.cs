/*
 * Context that opens the view registered under the "recruitingmanagerview" UI type.
 */
using UnityEngine;
using ZendaRa;

public class RecruitingManagerViewContext : BaseContext
{
    public RecruitingManagerViewContext()
        : base(Singleton<UIManager>.Instance.GetUIType("recruitingmanagerview"))
    {
        // none
    }
}
