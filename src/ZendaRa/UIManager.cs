using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Makes the views: one instance per view class, from View/UI/&lt;ViewClassName&gt;, under the scene's
    /// root object "Canvas".
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private const string VIEW_PATH = "View/UI/";

        /// <summary>The lower-case keys some contexts use; every other key is the view class name.</summary>
        private static readonly Dictionary<string, string> keyToViewName = new Dictionary<string, string>
        {
            { "combatmanagerview", "CombatManagerView" },
            { "homesceneview", "HomeSceneMainMenuView" },
            { "recruitingmanagerview", "RecruitingManagerView" },
            { "teammanagerview", "TeamManagerView" },
        };

        private readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
        private Transform canvas;

        /// <summary>Called by each scene: takes its Canvas and forgets the last scene's views.</summary>
        public void Init()
        {
            canvas = GameObject.Find("Canvas").transform;
            views.Clear();
        }

        public UIType GetUIType(string key)
        {
            string name;
            if (!keyToViewName.TryGetValue(key, out name))
            {
                name = key;
            }
            return new UIType(name, VIEW_PATH + name);
        }

        /// <summary>The live view of this type, made from its prefab when there is none.</summary>
        public GameObject GetSingleUI(UIType uiType)
        {
            GameObject view;
            if (views.TryGetValue(uiType.Name, out view) && view != null)
            {
                return view;
            }
            view = Object.Instantiate(Resources.Load<GameObject>(uiType.Path), canvas);
            view.name = uiType.Name;
            views[uiType.Name] = view;
            return view;
        }

        internal bool HasSingleUI(UIType uiType)
        {
            GameObject view;
            return views.TryGetValue(uiType.Name, out view) && view != null;
        }
    }
}
