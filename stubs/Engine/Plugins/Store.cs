// Stand-in for the store billing SDK behind PluginManager (in-app purchases).
// A purchase answers NOT PAID; only a test's own call (setting Store.Answer) can make it pay.
using System;
using UnityEngine;

namespace Plugins
{
    public static class Store
    {
        /// <summary>Set by a test to answer purchases (product id -> paid); null answers not paid.</summary>
        public static Func<string, bool> Answer;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = Answer != null && Answer(productId);
            Debug.Log("Store: purchase " + productId + (paid ? " paid" : " not paid"));
            onResult(paid);
        }
    }
}
