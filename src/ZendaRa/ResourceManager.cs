using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Object pools keyed by Resources path: a returned object is hidden and handed out again.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        private readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// A free (inactive) pooled object of the prefab, shown. With autoResize the pool makes a new
        /// one when none is free; otherwise it hands out none beyond poolSize. The object carries
        /// componentType (added when the prefab has none).
        /// </summary>
        public GameObject GetObjectFromPool(string resourcePath, bool autoResize, int poolSize, Type componentType)
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(resourcePath, out pool))
            {
                pool = new List<GameObject>();
                pools[resourcePath] = pool;
            }
            // Objects destroyed with their scene or parent leave the pool.
            pool.RemoveAll(item => item == null);
            foreach (GameObject item in pool)
            {
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                    return item;
                }
            }
            if (!autoResize && pool.Count >= poolSize)
            {
                return null;
            }
            GameObject created = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(resourcePath));
            if (created.GetComponent(componentType) == null)
            {
                created.AddComponent(componentType);
            }
            pool.Add(created);
            return created;
        }

        public void ReturnObjectToPool(GameObject pooled)
        {
            pooled.SetActive(false);
        }
    }
}
