/*
 * Context that opens MessageMailView with an index and stores itself in the static Instance that
 * the view reads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class MessageMailContext : BaseContext
    {
        public static MessageMailContext Instance;
        public int index;
        public MessageMailContext(int index) : base(Singleton<UIManager>.Instance.GetUIType("MessageMailView"))
        {
            Instance = this;
            this.index = index;
        }
    }
}
