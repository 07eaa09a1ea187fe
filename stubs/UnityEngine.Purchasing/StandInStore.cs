// Stand-in for the Unity in-app purchasing service: the switches of the stand-in store. The game
// never sets them: PayNextPurchase is set only by a test's own call; prices may be set by a test
// or the host.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>
        /// Set only by a test: when true, the next InitiatePurchase is paid (ProcessPurchase is
        /// called) and the switch goes back to false. Otherwise a purchase answers unpaid.
        /// </summary>
        public static bool PayNextPurchase;

        /// <summary>Price shown for a product id not in Prices.</summary>
        public static string DefaultPrice = "$0.99";

        /// <summary>Price string per product id, read when the product is added; a test or the host may fill it.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        internal static string PriceOf(string productId)
        {
            string price;
            if (productId != null && Prices.TryGetValue(productId, out price))
            {
                return price;
            }
            return DefaultPrice;
        }
    }
}
