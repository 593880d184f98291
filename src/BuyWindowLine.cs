/*
 * Fills one row of the coin price list from a Price and its pack key, using the same fields and
 * flow as the gem row. Init or Init_WP8 sets the labels and highlights, AnimateBonus tweens the
 * bonus percent and total, and on_button_buy sends the stored key to OpenIABSlots.purchaseProduct.
 * The Price and key stored by Init are needed by every later call, so Init or Init_WP8 has to come
 * first.
 */
using UnityEngine;

public class BuyWindowLine : MonoBehaviour
{
    public UILabel labelCoins;
    public UILabel labelPercent;
    public UILabel labelTotal;
    public UILabel labelCost;
    public UISprite spriteCoin;
    public UISlicedSprite spriteBg;
    public UIButton buttonBuy;
	
	/// <summary>
	/// Null until Init or Init_WP8 runs, and passed unchanged to the store by on_button_buy.
	/// </summary>
	private string pack_name;
	private Price price;
	private int coins;
	
	public void Init(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;

		labelCoins.text = to_triade_string(price.count);
		
		labelPercent.text = price.GetPercentText(false);
		labelTotal.text = "=       " + to_triade_string(price.GetTotal(false));
		// sufix is put before the cost value.
		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
		
		// A Price with both flags runs both methods in this order, so the purple background is the
		// one left and two sets of badges overlap.
		if (price.isBestValue) {
			SetBestValue();
		}
		
		if (price.isMostPopular) {
			SetMostPopular();
		}
	}

    public void AnimateBonus()
    {
        coins = price.count;

        int from = price.GetPercent(false);
        int to = price.GetPercent(true);
        // Tweens from GetPercent(false) to GetPercent(true) over one second, calling the method
        // named in functionName on each step; renaming UpdateCoinsAndBonusPercentLabel means
        // changing this string too.
        TweenValueInt tween = TweenValueInt.Begin(gameObject, 1f, from, to);
        tween.eventReceiver = gameObject;
        tween.target = transform;
        tween.functionName = "UpdateCoinsAndBonusPercentLabel";
    }

    private void UpdateCoinsAndBonusPercentLabel(int value)
    {
            // Adds value percent of the count, truncated: count 400 at value 15 gives 400 +
            // (int)(4f * 15) = 460.
            labelTotal.text = "=       " + to_triade_string(price.count + (int)((price.count / 100f) * value));
            labelPercent.text = "+" + value.ToString() + "%";
    }
	
	/// <summary>
	/// Like Init, but a store-formatted price found in OpenIABSlots.formatted_prices under this
	/// pack key overrides the sufix-plus-cost text.
	/// </summary>
	public void Init_WP8 (Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;

		labelCoins.text = to_triade_string(price.count);
		
		labelPercent.text = price.GetPercentText(false);
		labelTotal.text = "=       " + to_triade_string(price.GetTotal(false));
		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
        if (OpenIABSlots.formatted_prices.ContainsKey(pack_name))
        {
            labelCost.text = OpenIABSlots.formatted_prices[pack_name];
        }
			
		if (price.isBestValue) {
			SetBestValue();
		}
		
		if (price.isMostPopular) {
			SetMostPopular();
		}
	}

    /// <summary>
    /// Adds a star and MOST / POPULAR captions as new children on every call, so repeated calls
    /// pile up widgets. They reuse spriteCoin's atlas and labelCoins' font, and the captions at
    /// depth 4 sit over the star at depth 3.
    /// </summary>
    public void SetMostPopular()
    {
        spriteBg.spriteName = "win_tab_pur";
        spriteBg.transform.localScale  = new Vector3(1000, 60, 1);
        spriteBg.transform.localPosition = new Vector3(-34, 0, 0);
        
        UISprite star = NGUITools.AddWidget<UISprite>(gameObject);
        star.transform.localPosition = new Vector3(-548, 10, 0);

        star.depth = 3;
        star.atlas = spriteCoin.atlas;
        star.spriteName = "star_v";
        star.MakePixelPerfect();

        UILabel label1 = NGUITools.AddWidget<UILabel>(gameObject);
        label1.transform.localPosition = new Vector3(-510, 12, 0);
		label1.transform.localScale = new Vector3(32, 32, 1);
        label1.depth = 4;
        label1.font = labelCoins.font;
        label1.text = "MOST";
        label1.effectStyle = UILabel.Effect.Outline;

        UILabel label2 = NGUITools.AddWidget<UILabel>(gameObject);
        label2.transform.localPosition = new Vector3(-510, -12, 0);
		label2.transform.localScale = new Vector3(32, 32, 1);
        label2.depth = 4;
        label2.font = labelCoins.font;
        label2.text = "POPULAR";
        label2.effectStyle = UILabel.Effect.Outline;
    }

    /// <summary>
    /// Mirrors SetMostPopular with the red tab and BEST / VALUE captions, adding new widgets each
    /// time it is called.
    /// </summary>
    public void SetBestValue()
    {
        spriteBg.spriteName = "win_tab_red";
        spriteBg.transform.localScale = new Vector3(1000, 60, 1);
        spriteBg.transform.localPosition = new Vector3(-34, 0, 0);

        UISprite star = NGUITools.AddWidget<UISprite>(gameObject);
        star.transform.localPosition = new Vector3(-548, 10, 0);

        star.depth = 3;
        star.atlas = spriteCoin.atlas;
        star.spriteName = "star_v";
        star.MakePixelPerfect();

        UILabel label1 = NGUITools.AddWidget<UILabel>(gameObject);
        label1.transform.localPosition = new Vector3(-510, 12, 0);
		label1.transform.localScale = new Vector3(32, 32, 1);
        label1.depth = 4;
        label1.font = labelCoins.font;
        label1.text = "BEST";
        label1.effectStyle = UILabel.Effect.Outline;

        UILabel label2 = NGUITools.AddWidget<UILabel>(gameObject);
		
        label2.transform.localPosition = new Vector3(-510, -12, 0);
		label2.transform.localScale = new Vector3(32, 32, 1);
        label2.depth = 4;
        label2.font = labelCoins.font;
        label2.text = "VALUE";
        label2.effectStyle = UILabel.Effect.Outline;
    }
	
	/// <summary>
	/// Pads on the left to 12 characters and groups thousands without decimals. For example, 25000
	/// becomes "      25,000" where the culture groups with commas.
	/// </summary>
	private string to_triade_string(int coins)
	{
		return string.Format("{0,12:N0}", coins);
	}
	

    /// <summary>
    /// Only forwards the stored key; the row itself is left unchanged.
    /// </summary>
    private void on_button_buy()
    {
		OpenIABSlots.purchaseProduct(pack_name);
    }
}
