/*
 * Builds the coin price list the same way the gem window does, but from coins-type Prices. Start
 * parks the blank template outside the grid, hooks InitCosts to Player.onPurchase and builds once.
 * Each rebuild destroys every row under gridCosts and clones one template per Price. A positive
 * wheel purchase bonus makes OnWindowShow scale in the bonus badge, and the tween's end starts
 * AnimateBonus on every row. InitCosts_WP8 repeats the rebuild using the serialized lines array
 * and Init_WP8.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuyWindowManager : MonoBehaviour
{
    public UIGrid gridCosts;
    public Transform blankLine;

    public UILabel labelBonusType;
    public UILabel labelBonusPercent;
    public Transform wheelBonus;

    [SerializeField]
    private BuyWindowLine[] lines;

    void Start()
    {
        // Moving the template out of gridCosts keeps it out of the destroy loop in InitCosts,
        // which searches the grid including inactive children.
        blankLine.transform.parent = transform;
        blankLine.gameObject.SetActiveRecursively(false);

        Player.onPurchase += InitCosts;

        InitCosts(string.Empty);
    }
    
    private void OnWindowShow()
    {
        if (World.player.get_wheel_purchase_bonus() > 0)
        {
          
            // The off-then-on switch re-runs disable and enable on the badge each time the window
            // is shown.
            wheelBonus.gameObject.SetActiveRecursively(false);
            wheelBonus.gameObject.SetActiveRecursively(true);
            labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";


            TweenScale tweenScale = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.eventReceiver = gameObject;
            // Reached by name once the 0.2 s EaseIn scale finishes, so every row starts its bonus
            // animation after the badge has appeared.
            tweenScale.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
        }
    }

    private void OnShowWheelBonusFinished()
    {
        BuyWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>(true);
        for (int i = 0; i < lines.Length; i++)
        {
            BuyWindowLine line = lines[i].GetComponent<BuyWindowLine>();
            line.AnimateBonus();
        }
    }

    void InitCosts(string sku)
    {
		
		BuyWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>(true);
        for (int i = 0; i < lines.Length; i++)
        {
			// Rows are hidden first because Destroy only removes them at the end of the frame.
			lines[i].gameObject.SetActiveRecursively(false);
            GameObject.Destroy(lines[i].gameObject);
        }

        Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.coins);

        int index = 0;

        foreach (KeyValuePair<string, Price> price in prices)
        {
            GameObject line = (GameObject)GameObject.Instantiate(blankLine.gameObject);
            line.SetActiveRecursively(true);
            line.transform.parent = gridCosts.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            // Descending two-digit names, e.g. index 0 is price_20, index 5 is price_15 and index
            // 12 is price_08.
            line.name = "price_" + (20 - index).ToString().PadLeft(2, '0');

			BuyWindowLine lineScript = line.GetComponent<BuyWindowLine>();
            lineScript.Init(price.Value, price.Key);

            index++;
        }

        // Lets the grid reposition the fresh rows, which all start at the local origin.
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
		
		Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.coins);
        int index = 0;

        foreach (KeyValuePair<string, Price> price in prices)
        {
            GameObject line = (GameObject)GameObject.Instantiate(blankLine.gameObject);
            line.SetActiveRecursively(true);
            line.transform.parent = gridCosts.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            line.name = "price_" + (20 - index).ToString().PadLeft(2, '0');
			
			BuyWindowLine lineScript = line.GetComponent<BuyWindowLine>();
            lineScript.Init_WP8(price.Value, price.Key);
			
            index++;
        }
		
		gridCosts.repositionNow = true;
	}

    void OnDestroy()
    {
        // The event is static, so the handler must be removed or it would still be invoked after
        // this window is gone.
        Player.onPurchase -= InitCosts;
    }
}
