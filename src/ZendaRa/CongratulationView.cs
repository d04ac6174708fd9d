using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// The reward popup: one row per PushItem since it was entered, closed by its close button.
    /// It only shows the rewards; the callers credit them.
    /// </summary>
    public class CongratulationView : BaseView
    {
        /// <summary>Set on creation, so it is there right after the context is pushed.</summary>
        public static CongratulationView Instance;

        private Transform rowParent;
        private GameObject rowTemplate;
        private readonly List<GameObject> rows = new List<GameObject>();

        protected virtual void Awake()
        {
            Instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public override void InitOnce()
        {
            base.InitOnce();
            rowParent = transform.Find("bg/items");
            rowTemplate = rowParent.Find("item").gameObject;
            transform.Find(CloseButtonPath).GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Close();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            ClearRows();
            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            ClearRows();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Adds a row. nameOrTextKey is shown as given, unless it is all digits: then it is a text
        /// key (e.g. a skill's name key). level picks the quality frame; count is shown when
        /// showCount is set and it is above 0; extra is an optional badge.
        /// </summary>
        public void PushItem(string nameOrTextKey, Sprite icon, int level = 0, int count = 0, bool showCount = true, Sprite extra = null)
        {
            Sprite[] frames = ZendaRaData.Instance.UISpriteArray.qualityBoxArray;
            AddRow(nameOrTextKey, icon, level < frames.Length ? frames[level] : null, showCount && count > 0 ? "x" + count : string.Empty, extra);
        }

        protected virtual string CloseButtonPath
        {
            get { return "close"; }
        }

        protected virtual void Close()
        {
            ContextManager.Instance.Pop();
        }

        protected void AddRow(string nameOrTextKey, Sprite icon, Sprite frame, string countText, Sprite extra)
        {
            GameObject row = Instantiate(rowTemplate);
            row.name = "item" + rows.Count;
            row.transform.SetParent(rowParent, false);
            row.SetActive(true);
            rows.Add(row);
            if (frame != null)
            {
                row.GetComponent<Image>().sprite = frame;
            }
            row.transform.Find("icon").GetComponent<Image>().sprite = icon;
            row.transform.Find("name").GetComponent<Text>().text = IsTextKey(nameOrTextKey) ? LTLocalization.GetText(nameOrTextKey) : nameOrTextKey;
            row.transform.Find("count").GetComponent<Text>().text = countText;
            Image badge = row.transform.Find("extra").GetComponent<Image>();
            badge.sprite = extra;
            badge.gameObject.SetActive(extra != null);
        }

        private static bool IsTextKey(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            foreach (char c in s)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        private void ClearRows()
        {
            foreach (GameObject row in rows)
            {
                row.SetActive(false);
                Destroy(row);
            }
            rows.Clear();
        }
    }
}
