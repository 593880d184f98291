/*
 * Drives the coin store, gem store and shop windows through the Game and Engine helpers and checks
 * what they show and credit. Row reads a store row's four labels in a fixed order, and Badges
 * reads the texts of its child labels named UILabel. Each test calls Game.Start first, opens a
 * window by clicking its button, and then asserts on labels, sprites, the log and the player's
 * balances.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
    static string[] Row(string row)
    {
        // The label order coins, percent, total, cost is the order every expected array in this
        // file follows.
        return new[] { "coins", "percent", "total", "cost" }.Select(label => Game.Text(row + "/" + label)).ToArray();
    }

    static string[] Badges(string row)
    {
        return Engine.Find(row).GetComponentsInChildren<UILabel>().Where(l => l.name == "UILabel").Select(l => l.text).ToArray();
    }

    [Fact]
    public void TheCoinStoreListsThePacksInOrderAndCreditsOnlyAPaidPurchase()
    {
        Game.Start();
        Game.Click("btn_buy");
        Engine.Step(1 / 30f);
        Transform grid = Engine.Find("wnd_add_found/grid").transform;
        // Rows are expected to be laid out from price_20 down to price_17, so the grid's child
        // order is the display order.
        Assert.Equal(new[] { "price_20", "price_19", "price_18", "price_17" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Assert.Equal(new[] { "       5,000", "+0%", "=              5,000", "$0.99" }, Row("price_20"));
        // The total is the coins plus the percent: 15,000 plus 10% is 16,500.
        Assert.Equal(new[] { "      15,000", "+10%", "=             16,500", "$2.99" }, Row("price_19"));
        Assert.Equal(new[] { "MOST", "POPULAR" }, Badges("price_19"));
        Assert.Equal(new[] { "BEST", "VALUE" }, Badges("price_17"));
        Assert.Empty(Badges("price_18"));
        Assert.Equal("win_tab_red", Game.Get<UISlicedSprite>("price_17/bg").spriteName);

        Game.Click("price_20/btn_buy");
        // Without a billing service the click only logs a failure, and the balance stays at the
        // 1000 the player starts with.
        Assert.Equal(1000f, World.player.get_monets());
        Assert.Contains("[store] Purchase of coins_small failed: no billing service", Game.Log);

        OnePF.OpenIAB.PayForTests(true);
        Game.Click("price_19/btn_buy");
        Engine.Step(1 / 30f);
        Assert.Equal(1000f + 16500, World.player.get_monets());
        // Buying must not add or rebuild rows: the grid still holds four and price_19 reads as
        // before.
        Assert.Equal(4, grid.childCount);
        Assert.Equal(new[] { "      15,000", "+10%", "=             16,500", "$2.99" }, Row("price_19"));
    }

    [Fact]
    public void TheGemStoreGrowsTheWheelBonusAndItsRowsCountUpToIt()
    {
        Game.Start();
        World.player.set_wheel_purchase_bonus(50);
        Game.Click("btn_gems");
        Assert.True(Game.Shown("wnd_add_gems/wheel_bonus"));
        Assert.Equal("+50%", Game.Text("wheel_bonus/percent"));
        Assert.Contains("[sound] cash, volume 1", Game.Log);
        // Before the bonus animation runs, the row shows no wheel bonus and its total equals its
        // base 20.
        Assert.Equal(new[] { "          20", "+0%", "=        " + "          20", "$0.99" }, Row("price_20"));
        Engine.Run(1.5f);
        Assert.Equal(Vector3.one.ToString(), Engine.Find("wheel_bonus").transform.localScale.ToString());
        // After 1.5 seconds the banner's scale is back to one and the row has taken the 50% bonus:
        // 20 plus 50% is 30.
        Assert.Equal(new[] { "          20", "+50%", "=       " + "          30", "$0.99" }, Row("price_20"));
        Assert.Equal("+60%", Game.Text("price_19/percent"));

        OnePF.OpenIAB.PayForTests(true);
        Game.Click("price_20/btn_buy");
        // The purchase credits the boosted 30 crystals on top of the 10 the player starts with.
        Assert.Equal(10 + 30, World.player.get_crystals_count());
    }

    [Fact]
    public void TheShopShowsTheExtraMarkCountsAndFollowsThem()
    {
        Game.Start();
        Game.Click("btn_shop");
        Assert.Equal(new[] { "0", "0", "0" }, new[] { "scatters", "wilds", "bonuses" }.Select(n => Game.Text("extra_" + n)));
        World.player.update_extra_wild_count(5);
        World.player.update_extra_scatter_count(2);
        World.player.update_extra_bonus_count(3);
        // The labels follow the counts changed after the window opened; the order is scatters,
        // wilds, bonuses, so the calls above give 2, 5, 3.
        Assert.Equal(new[] { "2", "5", "3" }, new[] { "scatters", "wilds", "bonuses" }.Select(n => Game.Text("extra_" + n)));
        Assert.Equal("ico_wild_on", Game.Get<UISprite>("wild_state").spriteName);
    }
}
