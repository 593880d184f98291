/*
 * Shows the player's extra scatter, wild and bonus counts, and can write store-formatted prices
 * into the m_Prices labels. Start subscribes UpdateLabels to Player.onExtraMarksCountChanged and
 * fills the labels once, and OnDestroy removes that subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Reflection.Obfuscation(Exclude = true)]
public class ExtraMarkCountWndController : MonoBehaviour 
{
	public UILabel labelScatterCount;
	public UILabel labelWildCount;
	public UILabel labelBonusCount;
	
	[SerializeField] private UILabel[] m_Prices;
	private Dictionary<string, UILabel> m_ProductLabel = new Dictionary<string, UILabel>();

	public event EventHandler m_OnUpdatePrices;
	
	/// <summary>
	/// Maps a product key to an m_Prices slot by substring, tested in this order: scatter gives 2,
	/// wild gives 1, bonus without bonus_x gives 0, and anything else gives -1. So a key holding
	/// both scatter and wild gets 2, and one holding bonus_x gets -1.
	/// </summary>
	private int GetIndexByProduct(string product)
	{
		if (product.Contains("scatter")) return 2;
		else if (product.Contains("wild")) return 1;
		else if (product.Contains("bonus") && !product.Contains("bonus_x")) return 0;
		return -1;
	}
	
	private IEnumerator InitPrices()
	{
		yield return 0;
	}
	
	private void OnUpdatePrices(object sender, EventArgs e)
	{
		foreach(KeyValuePair<string, string> t in OpenIABSlots.formatted_prices)
		{
			int index = GetIndexByProduct(t.Key);
			// Keys mapped to -1 are skipped; m_Prices needs at least three entries, ordered bonus,
			// wild, scatter.
			if (index != -1) m_Prices[index].text = t.Value;
		}
	}
	
	private void Awake() {}
	
	private void Start () 
	{
		Player.onExtraMarksCountChanged += UpdateLabels;
		UpdateLabels(EExtraMarkType.mark, 0);
	}
	
	/// <summary>
	/// Both arguments are ignored and all three counts are read from the player, so the placeholder
	/// call in Start fills every label.
	/// </summary>
	private void UpdateLabels(EExtraMarkType markType, int count)
	{
        labelScatterCount.text = World.player.get_extra_scatter_count().ToString();
        labelWildCount.text = World.player.get_extra_wild_count().ToString();
        labelBonusCount.text = World.player.get_extra_bonus_count().ToString();
	}
	
	private void OnDestroy()
	{
		Player.onExtraMarksCountChanged -= UpdateLabels;
	}
}
