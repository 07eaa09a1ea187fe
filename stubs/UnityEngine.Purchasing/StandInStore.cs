// Stand-in for the Unity in-app purchasing service: the switches of the stand-in store. The game
// never sets them: PayNextPurchase is set only by a test's own call; the host sets each product's
// price from the store listing.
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

        /// <summary>Price string per product id, read when the product is added; the host fills it.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        internal static string PriceOf(string productId)
        {
            string price;
            Prices.TryGetValue(productId, out price);
            return price;
        }
    }
}
