// Stand-in for the billing plugin: no store is reached. A purchase answers unpaid and a restore
// gives back no product, unless a test sets paid or purchases itself. Answers come at once.
using System;

namespace Common.Store
{
    public static class UncleBill
    {
        public static bool paid = false;
        public static string[] purchases = new string[0];

        public static void AskForBuy(string productId, bool consumable, Action<bool> callback)
        {
            UnityEngine.Debug.Log("UncleBill.AskForBuy: " + productId + (paid ? " paid" : " unpaid"));
            callback(paid);
        }

        public static void RestoreAllPurchases(Action<string[]> callback)
        {
            callback(purchases);
        }
    }
}
