using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// The screen stack. Push pauses the top view and enters the new one; Pop exits the top view and
    /// resumes the one below. The stack is changed before a view is called, so views may push or pop
    /// from inside OnEnter, OnExit, OnPause or OnResume.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private readonly List<BaseContext> stack = new List<BaseContext>();

        /// <summary>Called by each scene before it pushes its root context.</summary>
        public void Init()
        {
            stack.Clear();
        }

        public void Push(BaseContext next)
        {
            if (stack.Count > 0)
            {
                BaseContext current = stack[stack.Count - 1];
                BaseView currentView = GetView(current, false);
                if (currentView != null)
                {
                    currentView.OnPause(current);
                }
            }
            stack.Add(next);
            BaseView nextView = GetView(next, true);
            nextView.transform.SetAsLastSibling();
            nextView.OnEnter(next);
        }

        public void Pop()
        {
            if (stack.Count == 0)
            {
                return;
            }
            BaseContext current = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            BaseView currentView = GetView(current, false);
            if (currentView != null)
            {
                currentView.OnExit(current);
            }
            if (stack.Count > 0)
            {
                // A view that destroyed itself while below is made again from its prefab.
                BaseContext top = stack[stack.Count - 1];
                GetView(top, true).OnResume(top);
            }
        }

        public BaseContext PeekOrNull()
        {
            return stack.Count > 0 ? stack[stack.Count - 1] : null;
        }

        private static BaseView GetView(BaseContext context, bool create)
        {
            UIManager ui = Singleton<UIManager>.Instance;
            if (!create && !ui.HasSingleUI(context.ViewType))
            {
                return null;
            }
            BaseView view = ui.GetSingleUI(context.ViewType).GetComponent<BaseView>();
            if (!view.initialized)
            {
                // Set first: a view whose InitOnce failed is not set up again on Pop, so it can close.
                view.initialized = true;
                view.InitOnce();
            }
            return view;
        }
    }
}
