using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A slot-machine reel: a row of ScrollPanelItem cells, one per entry of the list being shown,
    /// moved so that the current entry sits at the panel's origin.
    /// </summary>
    public class ScrollPanel : MonoBehaviour
    {
        /// <summary>Cell template; its root carries a ScrollPanelItem.</summary>
        public GameObject itemPrefab;
        public float itemWidth = 150f;
        /// <summary>Whole turns of the reel before it slows onto the target.</summary>
        public int laps = 2;

        private readonly List<ScrollPanelItem> items = new List<ScrollPanelItem>();
        private int count;
        private int current;

        /// <summary>
        /// Shows entries 0..count-1, reusing the cells of an earlier call.
        /// </summary>
        public void Init(int count)
        {
            StopAllCoroutines();
            this.count = count;
            for (int i = 0; i < count; i++)
            {
                if (i == items.Count)
                {
                    GameObject cell = Instantiate(itemPrefab, transform);
                    cell.name = "item" + i;
                    items.Add(cell.GetComponent<ScrollPanelItem>());
                }
                items[i].gameObject.SetActive(true);
                items[i].transform.localPosition = new Vector3(i * itemWidth, 0, 0);
                items[i].Init(i);
            }
            for (int i = count; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(false);
            }
        }

        public void SetPosition(int index)
        {
            current = index;
            transform.localPosition = new Vector3(-index * itemWidth, transform.localPosition.y, transform.localPosition.z);
        }

        /// <summary>
        /// Spins the reel in the direction (Left: towards higher entries) for a few laps, slowing
        /// down, stops on targetIndex and then calls onFinished(targetIndex).
        /// </summary>
        public void DoScroll(Action<int> onFinished, Direction direction, int targetIndex)
        {
            StopAllCoroutines();
            StartCoroutine(Spin(onFinished, direction, targetIndex));
        }

        private IEnumerator Spin(Action<int> onFinished, Direction direction, int targetIndex)
        {
            if (count > 0)
            {
                int step = direction == Direction.Left ? 1 : -1;
                int distance = ((targetIndex - current) * step % count + count) % count;
                int steps = laps * count + distance;
                for (int i = 1; i <= steps; i++)
                {
                    SetPosition(((current + step) % count + count) % count);
                    // From 0.03 s a step at full speed to 0.2 s on the last one.
                    yield return new WaitForSeconds(0.03f + 0.17f * i * i / (steps * steps));
                }
            }
            SetPosition(targetIndex);
            onFinished(targetIndex);
        }
    }
}
