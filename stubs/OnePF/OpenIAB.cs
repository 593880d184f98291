// Stand-in for the OpenIAB billing service (OnePF): there is no store here, so a purchase answers
// unpaid with a failure event. Only a test's own call to PayForTests makes it pay.
using System;

namespace OnePF
{
    public static class OpenIAB
    {
        static bool pays;

        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        /// <summary>For tests only: from now on purchases are paid.</summary>
        public static void PayForTests(bool paid) { pays = paid; }

        public static void purchaseProduct(string sku)
        {
            if (pays) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku); }
            else if (purchaseFailedEvent != null) purchaseFailedEvent("Purchase of " + sku + " failed: no billing service");
        }
    }
}
