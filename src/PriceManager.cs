/*
 * Builds a Price for each entry of the settings' "prices" array, keyed by its sku, and keeps the
 * currency sign in sufix. GetPriceByType builds a new filtered dictionary on each call.
 * GetCostBySku looks up a single cost.
 */
using System.Collections.Generic;
using OnePF;

/// <summary>
/// The packs of the store by SKU, in the order of the settings.
/// </summary>
public class PriceManager
{
    public string sufix;
    private Dictionary<string, Price> prices = new Dictionary<string, Price>();

    public PriceManager(JSON json)
    {
        sufix = json.ToString("currency_sign");
        JSON[] packs = json.ToArray<JSON>("prices");
        for (int i = 0; i < packs.Length; i++)
        {
            // A repeated sku makes Dictionary.Add throw.
            prices.Add(packs[i].ToString("sku"), new Price(packs[i]));
        }
    }

    public Dictionary<string, Price> GetPriceByType(Price.EPriceType type)
    {
        Dictionary<string, Price> result = new Dictionary<string, Price>();
        foreach (KeyValuePair<string, Price> price in prices)
        {
            if (price.Value.type == type)
            {
                result.Add(price.Key, price.Value);
            }
        }
        return result;
    }

    public float GetCostBySku(string sku)
    {
        // An unknown sku gives a cost of 0.
        return prices.ContainsKey(sku) ? prices[sku].cost : 0;
    }
}
