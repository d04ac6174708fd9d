using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of a loop scroll rect's cell: the scroll rect sends ScrollCellIndex(i) when the cell
    /// shows entry i, which becomes Init(i).
    /// </summary>
    public class LoopScrollRectItem : MonoBehaviour
    {
        public int Index { get; private set; }

        public virtual void Init(int index)
        {
            Index = index;
        }

        private void ScrollCellIndex(int index)
        {
            Init(index);
        }
    }
}
