/*
 * Provides static purchase and restore entry points. A buy by shop id resolves the ShopItem and
 * branches on its price kind. A free item is granted at once, a coin item is paid from the wallet
 * balance, and a cash item goes through UncleBill.AskForBuy behind the wait indicator. Every
 * branch reports through the callback; the free and coin branches defer it to the next frame.
 * Successful buys and restores log a "store" analytics event after the caller's callback. A
 * restore first asks for confirmation, then re-grants non-consumables the wallet lacks, and
 * signals a cancel or no reply with a null item array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Diagnostics;
using Common.Store;

public static class StoreService
{
	public static void ProcessBuyItem(string shopId, System.Action<bool> buyCallback = null)
	{
		// Asserts that the id resolves; the private overload asserts again and reads the item's
		// fields.
		Common.ShopItem shopItem = AutoActivatorSingleton<PlatformInfo>.Instance.GetShopItemByID(shopId);
		Debugger.Assert(null != shopItem);

		ProcessBuyItem
		(
			shopItem
			, (bool success) =>
			{
				// The caller hears the result before the analytics event is logged, and is told of
				// failures too.
				Common.Platform.SafeCallback(buyCallback, success);

				if(false == success)
					return;

				var category = "store";
				var @params = new Dictionary<string, string>();
				@params.Add("id", shopId);
				@params.Add("action", "purchase");
				FlurryHelper.logEvent(category, @params);
			}
		);
	}
	public static void ProcessRestoreAllPurchases(System.Action<bool> callback)
	{
		Debugger.Assert(null != callback);

		ProcessRestoreAllPurchasesDetail((string[] items) =>
		{
			// A null array, from cancel or no store reply, counts as failure; an empty array still
			// counts as success.
			var success = null != items; 
			Common.Platform.SafeCallback(callback, success);

			if(false == success)
				return;

			var category = "store";
			var @params = new Dictionary<string, string>();
			@params.Add("action", "restore");
			FlurryHelper.logEvent(category, @params);
		});
	}

	static void ProcessBuyItem(Common.ShopItem item, System.Action<bool> buyCallback = null)
	{
		Debugger.Assert(null != item);
		Debugger.Assert(true == item.IsSellable, "item.IsSellable:false " + item.id);

		Debug.Log("ProcessBuyItem : " + item.id);

		// The price kinds are checked in order: action (free), then coin, then cash. Any other
		// kind only asserts.
		if(true == item.IsActionPrice())
		{
			//free
			//상품은 무조건 주도록
			Common.Wallet.Gain(item);
			Common.Wallet.Save();

			// Deferred to the next frame so the callback runs after this call returns, as it does
			// in the cash branch.
			TaskManager.DoNextFrame
			(
				()=>
				{
					Common.Platform.SafeCallback(buyCallback, true);
				}
			);
		}
		else if(true == item.IsCoinPrice())
		{
			//coin
			var price = int.Parse(item.GetPrice());
			// The price is parsed from its string. With price "100" and balance 80, an alert shows
			// and false is returned. With balance 150, 100 is deducted, leaving 50.
			if(Common.Wallet.balance < price)
			{
				Common.Platform.SystemAlert("IDM_STORE", "IDM_NO_COIN", "IDM_OK");

				TaskManager.DoNextFrame
				(
					()=>
					{
						Common.Platform.SafeCallback(buyCallback, false);
					}
				);
			}
			else
			{
				Common.Wallet.GainGameMoney(-price);
				Common.Wallet.Gain(item);
				Common.Wallet.Save();

				TaskManager.DoNextFrame
				(
					()=>
					{
						Common.Platform.SafeCallback(buyCallback, true);
					}
				);
			}
		}
		else if(true == item.IsCashPrice())
		{
			//cash
			WaitIndicatorPopup.Show();

			// The wait indicator shown just above stays up until this reply arrives.
			Common.Store.UncleBill.AskForBuy
			(
				item.GetPriceID(),
				item.consumable
				, (bool success) =>
				{
					// Hide balances the Show above on both success and failure, keeping the
					// indicator's count even.
					WaitIndicatorPopup.Hide();
					if(true == success)
					{
						Common.Wallet.Gain(item);
						Common.Wallet.Save();
					}

					Common.Platform.SafeCallback(buyCallback, success);
				}
			);
		}
		else
		{
			Debugger.Assert(false, "Action Price item buy : " + item.id);
		}
	}

    static void ProcessRestoreAllPurchasesDetail(System.Action<string[]> callback)
    {

        Debugger.Assert(null != callback);

        // A confirm/cancel alert; only OK starts the platform restore.
        Common.Platform.SystemAlert("IDM_STORE", "IDM_RESTORE_MSG", "IDM_OK", "IDM_CANCEL", (bool ok) =>
        {
            if (true == ok)
            {
                WaitIndicatorPopup.Show();

                UncleBill.RestoreAllPurchases
                (
                    (string[] items) =>
                    {
                        Debug.Log("Reply RestoreAllPUrchases");
                        //상품 리스토어에서 아무 정보도 안돌아오는 경우는 워낙 많다.

                        WaitIndicatorPopup.Hide();

                        if(null != items)
                        {
                            foreach(string item in items)
                            {
                                Common.ShopItem shopItem = Common.Platform.Info.GetShopItemByPriceID(item);
                                // Consumables and unknown price ids are only logged and skipped.
                                if (null != shopItem && !shopItem.consumable)
                                {
                                    Common.InventoryItem existItem = Common.Wallet.Get(shopItem.rewards[0].itemId);

                                    // Re-grants only if the first reward item is missing or has
                                    // count 0, so an item already held is not granted twice.
                                    if (null == existItem || 0 == existItem.count)
                                    {
                                        Debug.Log("UncleBill.UpdateInventory.. Restoring : " + shopItem.name);
                                        Common.Wallet.Gain(shopItem);
                                    }

                                }
                                else
                                {
                                    Debug.Log("UncleBill.UpdateInventory Skipping Item : " + item);
                                }
                            }
                        }

                        // Passes the array on unchanged, including null, so the caller can tell no
                        // reply from an empty restore.
                        Common.Platform.SafeCallback(callback, items);
                    }
                );
            }
            else
            {
                TaskManager.DoNextFrame
                (
                    () =>
                    {
                        // The cast picks the string[] overload for null; the cancel result arrives
                        // a frame later.
                        Common.Platform.SafeCallback(callback, (string[])null);
                    }
                );
            }
        }
        );
    }
}
