using System.Collections.Generic;
using UnityEngine;
using OnePF;

/// <summary>
/// The store: a purchase goes through OpenIAB; a paid pack is credited with the wheel bonus and
/// raises Player.onPurchase.
/// </summary>
public class OpenIABSlots
{
    /// <summary>
    /// The store's own price texts by SKU; empty while the store gives none.
    /// </summary>
    public static Dictionary<string, string> formatted_prices = new Dictionary<string, string>();

    static OpenIABSlots()
    {
        OpenIAB.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIAB.purchaseFailedEvent += OnPurchaseFailed;
    }

    public static void purchaseProduct(string sku)
    {
        OpenIAB.purchaseProduct(sku);
    }

    private static void OnPurchaseSucceeded(string sku)
    {
        Dictionary<string, Price> coins = World.priceManager.GetPriceByType(Price.EPriceType.coins);
        Dictionary<string, Price> gems = World.priceManager.GetPriceByType(Price.EPriceType.gems);

        if (coins.ContainsKey(sku))
        {
            World.player.update_monets(coins[sku].GetTotal(true));
        }
        else if (gems.ContainsKey(sku))
        {
            World.player.update_crystals_count(gems[sku].GetTotal(true));
        }

        if (Player.onPurchase != null)
        {
            Player.onPurchase(sku);
        }
    }

    private static void OnPurchaseFailed(string error)
    {
        Debug.Log("[store] " + error);
    }
}
