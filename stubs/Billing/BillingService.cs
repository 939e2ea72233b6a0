// Stand-in for the app store's billing service (in-app purchases) that the game's IAPManager talks to.
// Nothing is paid here: every purchase request is answered unpaid. Only a test's own call
// (ReportPurchase) makes it report a paid purchase, as the store would after a real payment.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class BillingService
    {
        static Action<string, bool> listener;
        static readonly List<string> paid = new List<string>();

        /// <summary>Connects the game's listener, called with (productId, paid) for each answer.</summary>
        public static void Init(Action<string, bool> onResult)
        {
            listener = onResult;
        }

        /// <summary>Asks to buy a product: no payment is made, so the answer is unpaid.</summary>
        public static void Purchase(string productId)
        {
            listener?.Invoke(productId, false);
        }

        /// <summary>Reports again each purchase reported paid so far.</summary>
        public static void Restore()
        {
            foreach (var productId in paid.ToArray()) listener?.Invoke(productId, true);
        }

        /// <summary>For tests only: reports a paid purchase of the product.</summary>
        public static void ReportPurchase(string productId)
        {
            paid.Add(productId);
            listener?.Invoke(productId, true);
        }
    }
}
