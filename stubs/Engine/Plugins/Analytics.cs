// Stand-in for the analytics SDK behind PluginManager: events are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, string category, string label, long count)
        {
            string entry = name + " | " + category + " | " + label + " | " + count;
            Events.Add(entry);
            Debug.Log("Analytics: " + entry);
        }
    }
}
