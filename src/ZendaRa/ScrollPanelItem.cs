using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of a ScrollPanel cell; Init(i) shows entry i of the panel's list.
    /// </summary>
    public class ScrollPanelItem : MonoBehaviour
    {
        public virtual void Init(int index)
        {
        }
    }
}
