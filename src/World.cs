/// <summary>
/// Shares the player, game font and GameConfData.Instance's price manager as statics.
/// </summary>
public class World
{
    public static Player player;
    public static UIFont GameFont;

    public static PriceManager priceManager
    {
        get { return GameConfData.Instance.m_priceManager; }
    }
}
