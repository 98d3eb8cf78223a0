// Stand-in for the offer-wall SDK (Tapjoy). Connect always succeeds; the wall holds a currency
// balance that only grows through Tapjoy.CreditCurrency, a test-only call standing for an offer the
// player completed. Nothing is drawn: shown content is dismissed at once.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        const string currencyName = "Gems";
        static int balance;

        public static bool IsConnected { get; private set; }

        public static event Action OnConnectSuccess;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnEarnedCurrency;

        public static void Connect()
        {
            IsConnected = true;
            OnConnectSuccess?.Invoke();
        }

        public static void GetCurrencyBalance()
        {
            if (!IsConnected)
                OnGetCurrencyBalanceResponseFailure?.Invoke("Not connected");
            else
                OnGetCurrencyBalanceResponse?.Invoke(currencyName, balance);
        }

        /// <summary>
        /// Test-only: credits the player's offer-wall balance, as a completed offer does, and raises
        /// OnEarnedCurrency. Nothing in the game or the host calls it.
        /// </summary>
        public static void CreditCurrency(int amount)
        {
            balance += amount;
            OnEarnedCurrency?.Invoke(currencyName, amount);
        }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentDismiss;
#pragma warning disable CS0067 // the wall's content never asks for a reward
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;
#pragma warning restore CS0067

        string name;
        bool contentReady;

        public static TJPlacement CreatePlacement(string name)
        {
            return new TJPlacement { name = name };
        }

        public void RequestContent()
        {
            if (!Tapjoy.IsConnected)
                OnRequestFailure?.Invoke(this, "Not connected");
            else
                contentReady = true;
        }

        public bool IsContentReady()
        {
            return contentReady;
        }

        // Shows the content once; it must be requested again before the next showing.
        public void ShowContent()
        {
            contentReady = false;
            Debug.Log("[offer wall] " + name + " shown");
            OnContentDismiss?.Invoke(this);
        }
    }

    public class TJActionRequest { }
}
