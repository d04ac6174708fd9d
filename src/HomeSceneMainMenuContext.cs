/*
 * Context for the home scene view, built from UI type "homesceneview"; it keeps the requested view
 * type and exposes the most recently constructed instance through the static Instance field.
 */
using UnityEngine;
using ZendaRa;

/// <summary>
/// <see cref="HomeSceneMainMenuView"/>
/// </summary>
public class HomeSceneMainMenuContext : BaseContext
{
    //静态类对象
    public static HomeSceneMainMenuContext Instance;

    //进入的视图
    public PushViewType viewType;

    public HomeSceneMainMenuContext(PushViewType viewType) : base(UIManager.Instance.GetUIType("homesceneview"))
    {
        Instance = this;
        this.viewType = viewType;
    }
}
