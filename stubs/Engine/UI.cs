// Stand-in for uGUI (UnityEngine.UI, UnityEngine.EventSystems.UIBehaviour), UnityEngine.Events and the loop scroll
// rect package (LoopScrollRect in UnityEngine.UI). Nothing is drawn; the values are kept for the game and the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates the uGUI, UnityEvent and loop scroll rect types the game touches, keeping their
    /// values as plain fields. Unlike Unity, where UnityEvent.Invoke also calls persistent
    /// listeners set up in the Inspector, this stub's Invoke calls only the listeners added with
    /// AddListener.
    /// </summary>
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform => transform as RectTransform;

        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    /// <summary>
    /// Image does not override the empty SetNativeSize, so calling it leaves the rect unchanged.
    /// Unity's Image resizes its rect to the sprite's size instead.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public float fillAmount = 1;
        public Type type;
        public FillMethod fillMethod;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        [SerializeField]
        private Image m_Image;

        /// <summary>The target graphic; by default the Image on the same object.</summary>
        public Image image { get => m_Image ?? GetComponent<Image>(); set => m_Image = value; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;

        /// <summary>Kept within the default range 0..1.</summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing;
        public int constraintCount = 2;
    }

    /// <summary>Keeps totalCount cells, made from the Resources prefab prefabSource, under content and sends cell i
    /// ScrollCellIndex(i). There is no viewport here, so every cell is made; as in the package, RefreshCells redraws
    /// the cells of an active rect and a changed totalCount is filled in on the rect's next Update.</summary>
    public abstract class LoopScrollRect : UIBehaviour
    {
        public string prefabSource;
        public RectTransform content;
        public int totalCount;
        private readonly List<GameObject> cells = new List<GameObject>();
        private string missingSource;

        private Transform Content => content ?? (Transform)transform.children.FirstOrDefault(c => c.name == "content" || c.name == "Content") ?? transform;

        public void RefreshCells()
        {
            if (isActiveAndEnabled)
            {
                Fill(true);
            }
        }

        private void Update()
        {
            cells.RemoveAll(c => c == null);
            if (cells.Count != totalCount)
            {
                Fill(false);
            }
        }

        private void Fill(bool redraw)
        {
            cells.RemoveAll(c => c == null);
            while (cells.Count > totalCount)
            {
                EngineLoop.DestroyNow(cells[cells.Count - 1]);
                cells.RemoveAt(cells.Count - 1);
            }
            var template = Resources.Load<GameObject>(prefabSource);
            for (int i = 0; i < totalCount; i++)
            {
                if (i >= cells.Count)
                {
                    if (template is null)
                    {
                        if (missingSource != prefabSource)
                        {
                            Debug.LogError($"{name}: no cell prefab '{prefabSource}'");
                        }
                        missingSource = prefabSource;
                        return;
                    }
                    cells.Add(Object.Instantiate(template, Content));
                }
                else if (!redraw)
                {
                    continue;
                }
                EngineLoop.SendMessage(cells[i], "ScrollCellIndex", i);
            }
        }
    }

    public class LoopHorizontalScrollRect : LoopScrollRect { }

    public class LoopVerticalScrollRect : LoopScrollRect { }
}
