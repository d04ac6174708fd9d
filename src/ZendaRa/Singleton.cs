using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Process-wide single instance. A plain manager is made on first use; for a component type the
    /// live component in the loaded objects is returned (e.g. TimeManager on the framework object).
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
                }
                if (instance == null)
                {
                    instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return instance;
            }
        }
    }
}
