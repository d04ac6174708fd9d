/*
 * Shows the count of employed heroes against the profile's slot count. InitOnce wires the two
 * buttons once. OnEnter recounts every time the view is shown, so the figure stays current, and
 * OnExit hides the view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// Tells the player the roster is full (heroes employed / hero slots) and offers the shop's
    /// gold tab, where the hero slot pack is sold, or a way back.
    /// </summary>
    public class RecruitingSlotView : BaseView
    {
        private Text countText;

        public override void InitOnce()
        {
            base.InitOnce();
            countText = transform.Find("bg/count").GetComponent<Text>();
            transform.Find("bg/shop").GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
                // The popup is popped before the shop is pushed, so the shop replaces it on the
                // context stack rather than opening over it.
                ContextManager.Instance.Push(new ShopContext(1));
            });
            transform.Find("return").GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            int employed = 0;
            foreach (CharacterData hero in StrategyGameData.Instance.characterDataArray)
            {
                if (hero.Employ)
                {
                    employed++;
                }
            }
            // For example, 3 employed heroes and 5 slots read "3/5".
            countText.text = employed + "/" + StrategyGameData.Instance.profile.HeroCount;
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }
    }
}
