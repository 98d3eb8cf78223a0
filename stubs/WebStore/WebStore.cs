// Stand-in for the web build's store (namespace Stores). No one pays here: every purchase fails
// unless a test's own call to WebStore.ApproveNextPurchase (test-only) approved the next one.
using System;

namespace Stores
{
    public static class WebStore
    {
        static bool approveNext;

        /// <summary>
        /// Test-only: the next purchase is paid. Nothing in the game or the host calls it.
        /// </summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        public static void BuyItem(string itemId, Action<string> onBought, Action<string> onFailed)
        {
            bool paid = approveNext;
            approveNext = false;
            if (paid)
                onBought(itemId);
            else
                onFailed("payment declined");
        }
    }
}
