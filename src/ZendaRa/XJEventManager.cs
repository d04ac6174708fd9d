using System;
using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// Typed event bus. A handler may add or remove listeners while an event is being posted; the
    /// post goes to the handlers listening when it started. A handler of a destroyed object is dropped
    /// instead of called.
    /// </summary>
    public class XJEventManager : Singleton<XJEventManager>
    {
        private readonly Dictionary<XJEventType, List<EventHandler>> listeners = new Dictionary<XJEventType, List<EventHandler>>();

        public void AddListener(XJEventType type, EventHandler handler)
        {
            List<EventHandler> list;
            if (!listeners.TryGetValue(type, out list))
            {
                list = new List<EventHandler>();
                listeners[type] = list;
            }
            list.Add(handler);
        }

        public void RemoveListener(XJEventType type, EventHandler handler)
        {
            List<EventHandler> list;
            if (listeners.TryGetValue(type, out list))
            {
                list.Remove(handler);
            }
        }

        public void PostNotification(XJEventType type, object sender, EventArgs e)
        {
            List<EventHandler> list;
            if (!listeners.TryGetValue(type, out list))
            {
                return;
            }
            foreach (EventHandler handler in list.ToArray())
            {
                UnityEngine.Object owner = handler.Target as UnityEngine.Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                {
                    list.Remove(handler);
                    continue;
                }
                handler(sender, e);
            }
        }
    }
}
