/*
 * Builds the gem price list. Start moves the blank row template out of the grid, subscribes
 * InitCosts to Player.onPurchase and builds the list once. On every purchase, all rows under
 * gridCosts are destroyed and one clone of the template is made per gems Price. OnWindowShow pops
 * the wheel-bonus badge when the player has a wheel purchase bonus, and when its scale tween ends
 * every row animates its bonus. InitCosts_WP8 rebuilds the same way, starting from the serialized
 * lines array and filling rows with Init_WP8.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuyGemsWindowManager : MonoBehaviour
{
    public UIGrid gridCosts;
    public Transform blankLine;

    public UILabel labelBonusType;
    public UILabel labelBonusPercent;
    public Transform wheelBonus;

    [SerializeField]
    private BuyGemsWindowLine[] lines;

    void Start()
    {
        // The template has to leave gridCosts before the first build. InitCosts destroys every
        // BuyGemsWindowLine under the grid, inactive ones included, and would otherwise destroy
        // the template it clones from.
        blankLine.transform.parent = transform;
        blankLine.gameObject.SetActiveRecursively(false);

        Player.onPurchase += InitCosts;

        InitCosts(string.Empty);
    }
    
    private void OnWindowShow()
    {
        if (World.player.get_wheel_purchase_bonus() > 0)
        {
          
            // Turned off and then on, so its components go through disable and enable again each
            // time the window shows.
            wheelBonus.gameObject.SetActiveRecursively(false);
            wheelBonus.gameObject.SetActiveRecursively(true);
            labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";


            TweenScale tweenScale = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.eventReceiver = gameObject;
            // When the 0.2 s scale tween ends, OnShowWheelBonusFinished is reached by this name
            // and starts the bonus count on every row.
            tweenScale.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
        }
    }

    private void OnShowWheelBonusFinished()
    {
        BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for (int i = 0; i < lines.Length; i++)
        {
            BuyGemsWindowLine line = lines[i].GetComponent<BuyGemsWindowLine>();
            line.AnimateBonus();
        }
    }

    void InitCosts(string sku)
    {
		BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for (int i = 0; i < lines.Length; i++)
        {
			// Destroy takes effect only at the end of the frame, so each row is deactivated first
			// to disappear at once.
			lines[i].gameObject.SetActiveRecursively(false);
            GameObject.Destroy(lines[i].gameObject);
        }

        Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.gems);

        int index = 0;

        foreach (KeyValuePair<string, Price> price in prices)
        {
            GameObject line = (GameObject)GameObject.Instantiate(blankLine.gameObject);
            line.SetActiveRecursively(true);
            line.transform.parent = gridCosts.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            // Names count down from price_20 with two digits: index 0 gives price_20 and index 11
            // gives price_09.
            line.name = "price_" + (20 - index).ToString().PadLeft(2, '0');

			BuyGemsWindowLine lineScript = line.GetComponent<BuyGemsWindowLine>();
            lineScript.Init(price.Value, price.Key);

            index++;
        }

        // Asks the grid to lay out the new rows, which were all placed at the local origin above.
        gridCosts.repositionNow = true;
    }
	
	void InitCosts_WP8()
	{
		Debug.Log("======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count);
		
		for (int i = 0; i < lines.Length; i++)
        {
			lines[i].gameObject.SetActiveRecursively(false);
            GameObject.Destroy(lines[i].gameObject);
        }
		
		Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.gems);
        int index = 0;

        foreach (KeyValuePair<string, Price> price in prices)
        {
            GameObject line = (GameObject)GameObject.Instantiate(blankLine.gameObject);
            line.SetActiveRecursively(true);
            line.transform.parent = gridCosts.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            line.name = "price_" + (20 - index).ToString().PadLeft(2, '0');
			
			BuyGemsWindowLine lineScript = line.GetComponent<BuyGemsWindowLine>();
            lineScript.Init_WP8(price.Value, price.Key);
			
            index++;
        }
		
		gridCosts.repositionNow = true;
	}

    void OnDestroy()
    {
        // Player.onPurchase is static, so without this removal it would keep calling InitCosts on
        // a destroyed window.
        Player.onPurchase -= InitCosts;
    }
}
