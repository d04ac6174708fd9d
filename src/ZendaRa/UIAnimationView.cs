using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// The intro shown on the first launch: it plays for a few seconds and closes itself, or is
    /// closed at once with its skip button.
    /// </summary>
    public class UIAnimationView : BaseView
    {
        public float duration = 4f;

        public override void InitOnce()
        {
            base.InitOnce();
            transform.Find("skip").GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                ContextManager.Instance.Pop();
            });
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            StartCoroutine(Play());
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            StopAllCoroutines();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// A popup pushed over the intro holds its clock, so it only ever closes itself.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            StopAllCoroutines();
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            StartCoroutine(Play());
        }

        private IEnumerator Play()
        {
            yield return new WaitForSeconds(duration);
            ContextManager.Instance.Pop();
        }
    }
}
