using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// A screen on the context stack. ContextManager calls InitOnce once per instance, before its first
    /// OnEnter; OnEnter shows the view and OnExit hides it; OnPause/OnResume leave it as it is
    /// (overrides hide or refresh it).
    /// </summary>
    public abstract class BaseView : MonoBehaviour
    {
        /// <summary>Optional full-screen blocker behind a popup, set in the prefab; tapping it closes the popup.</summary>
        public GameObject mask;

        internal bool initialized;

        public virtual void InitOnce()
        {
            Button maskButton = mask != null ? mask.GetComponent<Button>() : null;
            if (maskButton != null)
            {
                maskButton.onClick.AddListener(() => Singleton<ContextManager>.Instance.Pop());
            }
        }

        public virtual void OnEnter(BaseContext context)
        {
            gameObject.SetActive(true);
        }

        public virtual void OnExit(BaseContext context)
        {
            gameObject.SetActive(false);
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
