/*
 * Plays the slot machine through the scene and checks its money and state. The tests cover the
 * shipped config as SlotModel reads it, one seeded spin from bet to paid lines and animations, and
 * extra marks put on and taken off the reels. They also cover bet stepping, auto spins and the
 * gem-paid boost. The Engine.Run times place each check after a spin has stopped or while a next
 * one runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SlotTests
{
    [Fact]
    public void TheSlotComesFromTheShippedConfig()
    {
        // Without a name the model reads the shipped config: 5 reels, 12 marks and 20 lines, with
        // mark 9 a wild and extra mark 10 drawn with chance 0.1.
        SlotModel model = new SlotModel();
        Assert.Equal(5, model.barabans_info.Count);
        Assert.Equal(3, model.barabans_info[4].marks_on_screen);
        Assert.Equal(ERotateDirection.up, model.barabans_info[1].rotate_direction);
        Assert.Equal(-200f, model.barabans_info[1].pos.x);
        Assert.Equal(12, model.marks_info.Count);
        Assert.Equal(EExtraMarkType.wild, model.marks_info[9].markType);
        Assert.Equal(EExtraMarkType.mark, model.marks_info[0].markType);
        Assert.Equal(0.1f, model.ex_marks_info[10].chance);
        Assert.Equal(new[] { EExtraMarkType.wild, EExtraMarkType.scatter, EExtraMarkType.bonus }, model.replace_info.Keys);
        Assert.Equal("AnimWildAtlas", model.marks_info[9].animationInfo.atlas_name);
        Assert.Equal(1000f, model.marks_info[9].rationInfo.GetRation(4));
        Assert.Same(model.marks_info[11].rationInfo, model.ex_marks_info[11].rationInfo);
        Assert.Equal(20, model.lines_info.Count);
        Assert.Equal(new[] { 0, 1, 2, 1, 0 }, model.lines_info[4].pivots);
        Assert.Equal(15, model.bigwin);
        Assert.Equal(40, model.megawin);
    }

    [Fact]
    public void ASpinPaysTheBetRollsOntoTheResultAndPaysTheWonLines()
    {
        Game.Start();
        UISlotController slot = Game.Play();
        UnityEngine.Random.seed = 12;
        Game.Click("btn_spin");
        // The bet is taken on the tap: 0.25 on each of 9 lines is 2.25.
        Assert.Equal(1000 - 0.25f * 9, World.player.get_monets());
        Assert.True(UISlotController.isPlaying);
        Engine.Run(2.4f);
        Assert.False(UISlotController.isPlaying);

        SpinResult result = ((SlotModel)Game.Field(slot, "model")).GetSpinResult();
        Dictionary<int, MarkInfo[]> table = (Dictionary<int, MarkInfo[]>)Game.Field(result, "result_table");
        // Each reel's three visible sprites show its result column, row by row.
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 3; j++) Assert.Same(table[i][j], slot.barabans[i].GetSpriteById(j).mark);

        float won = 0;
        foreach (SpinResult.WonLineInfo line in result.GetWonLines())
        {
            won += line.score;
            // Each won line's object is named by its two-digit id, such as Line_04.
            Assert.True(Game.Shown("slot/Line_" + line.line_id.ToString("00")));
        }
        Assert.Equal(new[] { 1, 4, 5 }, result.GetWonLines().ConvertAll(l => l.line_id));
        Assert.Equal(1.25f, result.GetWonLines()[0].score);
        Assert.Contains("1.25", System.Array.ConvertAll(slot.gameObject.GetComponentsInChildren<UILabel>(), l => l.text));
        Assert.NotNull(slot.barabans[0].GetSpriteById(1).GetComponent<SlotTweenScale>());
        // The balance is the start minus the 2.25 bet plus the sum of all won line scores.
        Assert.Equal(1000 - 2.25f + won, World.player.get_monets());
        // The format keeps at most two decimals, so 1.25 shows as 1.25 and 3 as 3.
        Assert.Equal(string.Format("{0:0.##}", won), Game.Text("slots/win"));
        Engine.Run(1);
        SlotTweenManager tweens = Game.Get<SlotTweenManager>("Game");
        // Only the first tweener is kept before sprite 1 is animated again; 0.1 s later it carries
        // no SlotTweenScale.
        tweens.tweeners = new[] { tweens.tweeners[0] };
        slot.barabans[0].AnimateSprite(1);
        Engine.Run(0.1f);
        Assert.Null(slot.barabans[0].GetSpriteById(1).GetComponent<SlotTweenScale>());
        // One spin adds its 2.25 bet as experience, uses one wild and one bonus extra, and counts
        // once in SpinCounter.
        Assert.Equal(2.25f, World.player.get_experience());
        Assert.Equal(99, World.player.get_extra_wild_count());
        Assert.Equal(99, World.player.get_extra_bonus_count());
        Assert.Equal(1, typeof(SpinCounter).GetField("spinNumber", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));

        // With 2 coins the 2.25 bet can't be paid: the add-coins window opens, nothing is taken
        // and no spin starts.
        World.player.update_monets(-World.player.get_monets() + 2);
        Game.Click("btn_spin");
        Assert.True(Game.Shown("wnd_add_found"));
        Assert.Equal(2f, World.player.get_monets());
        Assert.False(UISlotController.isPlaying);
    }

    [Fact]
    public void ExtraMarksOnTheReelsFollowThePlayersCounts()
    {
        Game.Start();
        // One scatter extra before Play puts mark 10 at position 6 of reel 0, alongside the wild 9
        // at position 2 of reel 1.
        World.player.update_extra_scatter_count(1);
        UISlotController slot = Game.Play();
        Dictionary<int, BarabanInfo> reels = ((SlotModel)Game.Field(slot, "model")).barabans_info;
        Assert.Equal(9, reels[1].marks[2]);
        Assert.Equal(10, reels[0].marks[6]);
        // After the spin the scatter count is 0 and its place on reel 0 holds mark 0 again, while
        // the wild, still counted, stays.
        Game.Click("btn_spin");
        Game.Click("btn_spin");
        Engine.Run(0.7f);
        Assert.False(UISlotController.isPlaying);
        Assert.Equal(0, World.player.get_extra_scatter_count());
        Assert.Equal(0, reels[0].marks[6]);
        Assert.Equal(9, reels[1].marks[2]);
    }

    [Fact]
    public void TheBetStepsThroughGameDataAndTheLabelsShowBetLinesAndWin()
    {
        Game.Start();
        Game.Play();
        Assert.Equal("0.25", Game.Text("slots/bet"));
        Assert.Equal("9", Game.Text("slots/lines"));
        Assert.Equal("0", Game.Text("slots/win"));
        // Each tap moves one step of GameData.next_bet for level 1, wrapping from 5 to 0.25; one
        // more tap makes 0.5, so the spin takes 0.5 x 9 = 4.5.
        foreach (string bet in new[] { "0.5", "1", "2", "4", "5", "0.25" })
        {
            Game.Click("btn_bet");
            Assert.Equal(bet, Game.Text("slots/bet"));
        }
        Game.Click("btn_bet");
        Game.Click("btn_spin");
        Assert.Equal(1000 - 0.5f * 9, World.player.get_monets());
    }

    [Fact]
    public void AutoSpinsFollowEachOtherUntilTurnedOff()
    {
        Game.Start();
        Game.Play();
        Game.Click("btn_auto");
        Assert.True(UIAutoSpinButton.AutoMode);
        Assert.Equal("STOP", Game.Text("btn_auto/label"));
        // After 4.5 s one auto spin has finished, adding 2.25 experience, and the next is running.
        Engine.Run(4.5f);
        Assert.True(UISlotController.isPlaying);
        Assert.Equal(2.25f, World.player.get_experience());
        // Turning auto off lets the running spin finish, so experience ends at two spins' worth.
        Game.Click("btn_auto");
        Assert.False(UIAutoSpinButton.AutoMode);
        Assert.Equal("AUTO", Game.Text("btn_auto/label"));
        Engine.Run(6);
        Assert.False(UISlotController.isPlaying);
        Assert.Equal(2 * 2.25f, World.player.get_experience());
    }

    [Fact]
    public void ABoostCostsItsGemsDisablesTheButtonAndDoublesExperience()
    {
        Game.Start();
        // 10 gems minus 8 leave 2, too few for boost_5: the add-gems window opens and no boost
        // starts.
        World.player.update_crystals_count(-8);
        Game.Play();
        Game.Click("btn_boost");
        Engine.Run(0.5f);
        // Compared through Vector3.ToString, which rounds to one decimal, so tiny float
        // differences in the panel position don't fail the check.
        Assert.Equal(new Vector3(-480, 186, -5).ToString(), Engine.Find("slots/boost_panel").transform.localPosition.ToString());
        Game.Click("boost_5");
        Assert.True(Game.Shown("wnd_add_gems"));
        Assert.Equal(0, World.player.get_boost_counter());
        Game.Click("wnd_add_gems/btn_close");
        Engine.Run(0.5f);
        Assert.False(Game.Shown("boost_panel"));

        // Back at 10 gems, boost_5 costs 5 and grants 5 boosted spins; the boost button then takes
        // no taps and its icon's red channel is 0.5.
        World.player.update_crystals_count(8);
        Game.Click("btn_boost");
        Engine.Run(0.5f);
        Game.Click("boost_5");
        Assert.Equal(5, World.player.get_crystals_count());
        Assert.Equal(5, World.player.get_boost_counter());
        Assert.False(Engine.Click("btn_boost"));
        Assert.Equal(0.5f, Game.Get<UISprite>("btn_boost/icon").color.r);

        // A boosted spin doubles the 2.25 experience and uses one of the five boosts.
        Game.Click("btn_spin");
        Engine.Run(2.4f);
        Assert.Equal(2 * 2.25f, World.player.get_experience());
        Assert.Equal(4, World.player.get_boost_counter());
    }
}
