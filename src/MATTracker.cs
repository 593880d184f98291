/*
 * Starts tracking when its object starts: it initializes the native tracker with ids from
 * GameConfData, reports a session and a login action, then subscribes TrackLevel and TrackPurchase
 * to static Player events. OnDestroy unsubscribes both, so the static events keep no reference to
 * a destroyed tracker.
 */
using UnityEngine;

public class MATTracker : MonoBehaviour {
	
	public static MATTracker instance;
	
	private void Start()
	{

		MATBinding.Init(GameConfData.Instance.m_MATadvertiserId, GameConfData.Instance.m_MATconversionKey);
		MATBinding.SetPackageName(GameConfData.Instance.m_BundleAndroid);
		MATBinding.SetDebugMode(false);
		MATBinding.SetDelegate(false);
		MATBinding.SetSiteId(GameConfData.Instance.m_MatIdAndroid);
		MATBinding.MeasureSession();
		MATBinding.MeasureAction ("login");

		Player.onLevelUpdated += TrackLevel;
		Player.onPurchase += TrackPurchase;
	}

	public void TrackPurchase(string itemName)
	{
		MATItem item = new MATItem();
		item.name = itemName;
		item.quantity = 1;
		item.unitPrice = World.priceManager.GetCostBySku (itemName);
		item.revenue = item.unitPrice;
		
		MATBinding.SetPayingUser(true);
		// The SKU price serves as both unit price and revenue for a single item, reported in USD.
		MATBinding.MeasureActionWithEventItems("purchase", new MATItem[]{item}, 1, string.Empty, item.revenue, "USD", 0, null, null);
	}

	public void TrackLevel(int level)
	{
		MATBinding.SetEventLevel(level);
		MATBinding.MeasureAction ("level_achieved");
	}

	private void OnDestroy()
	{
		Player.onLevelUpdated -= TrackLevel;
		Player.onPurchase -= TrackPurchase;
	}
}
