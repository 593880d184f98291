/*
 * Opens the wheel of fortune window and checks the spin, the prize it lands on, the result window
 * and what each prize credits. OpenWheel restarts the game before each use, so every check starts
 * from the starting balances. The first test runs a seeded spin through the engine clock. The
 * second test calls the private GetWinByChance and ShowResult by reflection, after setting the
 * win_dic, m_ext_win and rez fields, so each prize can be tested without spinning.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WheelTests
{
    static GUIWheelOfFortuneHandler OpenWheel()
    {
        Game.Start();
        Game.Click("btn_wheel");
        return Game.Get<GUIWheelOfFortuneHandler>("wnd_wheel_fortune");
    }

    [Fact]
    public void PushTurnsTheWheelOntoTheDrawnPrizeThenShowsAndCreditsIt()
    {
        GUIWheelOfFortuneHandler wheel = OpenWheel();
        Assert.Equal("30", Game.Text("sector_scatter"));
        Assert.Equal("10", Game.Text("sector_crystals"));
        Assert.Contains(Game.Text("sector_treasury"), new[] { "250", "500", "1000" });
        Dictionary<WheelWin, int> prizes = (Dictionary<WheelWin, int>)Game.Field(wheel, "win_dic");
        // The magic box sector's text is expected to come from WheelWinManager.GetWinText, using
        // the amount and the extra kind the wheel drew.
        Assert.Equal(WheelWinManager.GetWinText(prizes[WheelWin.magic_box].ToString(), (WheelWinExt)Game.Field(wheel, "m_ext_win")), Game.Text("sector_magic_box"));

        // A fixed seed makes the drawn prize repeatable; with seed 3 it is the treasury, as
        // asserted below.
        UnityEngine.Random.seed = 3;
        Game.Click("btn_push");
        // While the wheel spins, a second click on push is expected to be refused.
        Assert.False(Engine.Click("btn_push"));
        Assert.Contains("[sound] wheel_fortune_spin, volume 1", Game.Log);
        Engine.Run(3);
        WheelWin prize = (WheelWin)Game.Field(wheel, "rez");
        // Each prize owns a 60 degree sector at 60 times its enum value. The sum maps the gap to
        // the range -180 to 180 even when the C# remainder is negative: z 10 with prize 3 gives
        // -170, then 370, then 10, then -170.
        float off = ((Engine.Find("wnd_wheel_fortune/wheel").transform.localEulerAngles.z - 60 * (int)prize) % 360 + 540) % 360 - 180;
        Assert.InRange(off, -24, 24);
        Assert.False(Game.Shown("wnd_win_wheel_fortune"));
        // The result window appears only after an extra second past the spin.
        Engine.Run(1);
        Assert.True(Game.Shown("wnd_win_wheel_fortune"));
        Assert.Equal(WheelWin.treasury, prize);
        Assert.Equal("+ " + prizes[prize] + " coins", Game.Text("wnd_win_wheel_fortune/text"));
        Assert.Equal("wheel_gold", Game.Get<UITexture>("wnd_win_wheel_fortune/texture").material.mainTexture.name);
        Assert.Equal(1000f + prizes[prize], World.player.get_monets());

        // Replay must enable the push button's collider again.
        GUIWheelOfFortuneHandler.Replay();
        Assert.True(Engine.Find("btn_push").GetComponent<Collider>().enabled);
        Game.Click("wnd_win_wheel_fortune/btn_ok");
        Engine.Step(1 / 30f);
        Assert.False(Game.Shown("wnd_win_wheel_fortune"));
        Assert.False(Game.Shown("wnd_wheel_fortune"));
    }

    [Fact]
    public void EachPrizeIsCreditedAndShownAndTheChanceTableHoldsItsBounds()
    {
        MethodInfo chance = typeof(GUIWheelOfFortuneHandler).GetMethod("GetWinByChance", BindingFlags.Instance | BindingFlags.NonPublic);
        // The bounds come in pairs at each 16-wide band edge; 80 and up, including the
        // out-of-range 150, fall to magic_box.
        int[] values = { 0, 15, 16, 31, 32, 47, 48, 63, 64, 79, 80, 99, 150 };
        WheelWin[] wins = { WheelWin.crystals, WheelWin.crystals, WheelWin.treasury, WheelWin.treasury, WheelWin.bonus, WheelWin.bonus,
            WheelWin.wild, WheelWin.wild, WheelWin.scatter, WheelWin.scatter, WheelWin.magic_box, WheelWin.magic_box, WheelWin.magic_box };
        // A fresh wheel is opened for every value, so the draw sees no state left by an earlier
        // call.
        for (int i = 0; i < values.Length; i++) Assert.Equal(wins[i], chance.Invoke(OpenWheel(), new object[] { values[i] }));

        string[] shown = { "+ 30", "+ 500 coins", "+ 30", "+ 10", "+ 30", "+10 of each extra mark", "+100% on purchases" };
        for (int i = 0; i < shown.Length; i++)
        {
            GUIWheelOfFortuneHandler wheel = OpenWheel();
            World.player.set_wheel_purchase_bonus(20);
            Dictionary<WheelWin, int> prizes = (Dictionary<WheelWin, int>)Game.Field(wheel, "win_dic");
            prizes[WheelWin.treasury] = 500;
            // Case 5 uses an extra pack of 10 and case 6 a 100% discount; both set rez to
            // magic_box because Math.Min caps the value at 5.
            prizes[WheelWin.magic_box] = i == 5 ? 10 : 100;
            Game.Set(wheel, "m_ext_win", i == 5 ? WheelWinExt.extra_pack : WheelWinExt.discount);
            Game.Set(wheel, "rez", (WheelWin)System.Math.Min(i, 5));
            wheel.GetType().GetMethod("ShowResult", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wheel, null);
            Assert.Equal(shown[i], Game.Text("wnd_win_wheel_fortune/text"));

            Player p = World.player;
            // The credited values follow the enum order that rez takes for cases 0 to 4: scatter,
            // treasury, bonus, crystals, wild; starting balances are subtracted.
            int[] credited = { p.get_extra_scatter_count(), (int)p.get_monets() - 1000, p.get_extra_bonus_count(), p.get_crystals_count() - 10, p.get_extra_wild_count() };
            int[] expected = i == 5 ? new[] { 10, 0, 10, 0, 10 } : new int[5];
            if (i < 5) expected[i] = new[] { 30, 500, 30, 10, 30 }[i];
            Assert.Equal(expected, credited);
            // The 20 set above is expected to end at 0 for every prize but the discount, which
            // leaves 100, not 120.
            Assert.Equal(i == 6 ? 100 : 0, p.get_wheel_purchase_bonus());
            if (i == 2) Assert.Equal("bonus", Game.Get<UISprite>("wnd_win_wheel_fortune/anim").spriteName);
        }
    }
}
