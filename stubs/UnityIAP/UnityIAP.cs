// Stand-in for the app-store billing service (Unity IAP, UnityEngine.Purchasing). No one pays here:
// every purchase fails with PaymentDeclined unless a test's own call to
// StoreController.ApproveNextPurchase (test-only) approved the next one.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public static class StoreController
    {
        static bool approveNext;

        /// <summary>
        /// Test-only: the next purchase is paid. Nothing in the game or the host calls it.
        /// </summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        public static void InitiatePurchase(string productId, Action<string> onPurchased, Action<string, PurchaseFailureReason> onFailed)
        {
            bool paid = approveNext;
            approveNext = false;
            if (paid)
                onPurchased(productId);
            else
                onFailed(productId, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
