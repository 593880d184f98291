using System;
using OnePF;

/// <summary>
/// One pack of the store: count coins or gems for cost, plus a bonus percent.
/// </summary>
public class Price
{
    public enum EPriceType
    {
        coins,
        gems
    }

    public EPriceType type;
    public int count;
    public float cost;
    public int percent;
    public bool isBestValue;
    public bool isMostPopular;

    public Price(JSON json)
    {
        type = (EPriceType)Enum.Parse(typeof(EPriceType), json.ToString("type"), true);
        count = json.ToInt("count");
        cost = json.ToFloat("cost");
        percent = json.ToInt("percent");
        isBestValue = json.ToInt("best_value") == 1;
        isMostPopular = json.ToInt("most_popular") == 1;
    }

    /// <summary>
    /// With the wheel, the player's wheel purchase bonus is added to the pack's own percent.
    /// </summary>
    public int GetPercent(bool withWheel)
    {
        return percent + (withWheel ? World.player.get_wheel_purchase_bonus() : 0);
    }

    public string GetPercentText(bool withWheel)
    {
        return "+" + GetPercent(withWheel).ToString() + "%";
    }

    /// <summary>
    /// Count plus the percent of it, truncated, as the store rows count it.
    /// </summary>
    public int GetTotal(bool withWheel)
    {
        return count + (int)((count / 100f) * GetPercent(withWheel));
    }
}
