using UnityEngine;
using OnePF;

/// <summary>
/// The game's settings, read once from Resources/gameconf: ad unit ids, tracker ids, the bundle id,
/// the label shift of the extra marks and the price list.
/// </summary>
public class GameConfData
{
    private static GameConfData instance;

    public string m_AndroidAdMobBanner;
    public string m_AndroidAdMobInter;
    public string m_MATadvertiserId;
    public string m_MATconversionKey;
    public string m_MatIdAndroid;
    public string m_BundleAndroid;
    public string m_ExtraLabelShift;
    public PriceManager m_priceManager;

    public static GameConfData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameConfData();
            }
            return instance;
        }
    }

    private GameConfData()
    {
        TextAsset asset = (TextAsset)Resources.Load("gameconf", typeof(TextAsset));
        JSON json = new JSON(asset.text);

        m_AndroidAdMobBanner = json.ToString("admob_banner");
        m_AndroidAdMobInter = json.ToString("admob_interstitial");
        m_MATadvertiserId = json.ToString("mat_advertiser_id");
        m_MATconversionKey = json.ToString("mat_conversion_key");
        m_MatIdAndroid = json.ToString("mat_site_id");
        m_BundleAndroid = json.ToString("bundle_id");
        m_ExtraLabelShift = json.ToString("extra_label_shift");
        m_priceManager = new PriceManager(json);
    }
}
