/*
 * Checks the game rules without building a scene: GameData's level tables and bet steps, how deep
 * a line wins, what a spin result pays, how a slot config is read and patched, how reels draw
 * random ranges, price totals, and level-ups from experience. Each test builds its own objects
 * directly. The tests that set World.player through PlayerPrefs clear the prefs at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Builds a mark from JSON with the given id, name "m" plus the id, and atlas "a". The extra
    /// field is added only when given, so Mark(9, "wild") yields a wild.
    /// </summary>
    static MarkInfo Mark(int id, string extra = null)
    {
        return new MarkInfo(new JSON("{\"id\": " + id + ", \"name\": \"m" + id + "\", \"atlas\": \"a\"" + (extra == null ? "" : ", \"extra\": \"" + extra + "\"") + "}"));
    }

    [Fact]
    public void GameDataFollowsItsTables()
    {
        // Level 1 allows 9 lines and each level up to 4 adds 3; levels 5 and 6 both allow 20.
        Assert.Equal(new[] { 9, 12, 15, 18, 20, 20 }, Enumerable.Range(1, 6).Select(GameData.max_lines));
        Assert.Equal(10f, GameData.max_bet(2));
        Assert.Equal(1f, GameData.min_bet(4));
        Assert.Equal(2400f, GameData.experience_for_levelup(2));
        // Worked: 450 takes level 1 to 2 and 2400 takes level 2 to 3, so level 3 starts at 2850 in
        // all; the level-up test below uses the same numbers.
        Assert.Equal(450f + 2400f, GameData.experience_on_level(3));
        Assert.Equal(30, GameData.num_of_bets_for_levelup(3));
        Assert.Equal(120f, GameData.levelup_bonus(2));
        Assert.Equal(750f, GameData.revard_for_levelup(3));
        Assert.Equal(5f, GameData.bet_by_num_and_levelup(9, 1));
        Assert.Equal(4f, GameData.bet_by_num_and_levelup(3, 4));

        float bet = 0.25f;
        List<float> bets = new List<float>();
        // Each next_bet call feeds on the last: from 0.25 at level 1 the bet doubles up to 4, then
        // steps to 5, then wraps back to 0.25.
        for (int i = 0; i < 6; i++) bets.Add(bet = GameData.next_bet(bet, 1));
        Assert.Equal(new[] { 0.5f, 1, 2, 4, 5, 0.25f }, bets);
        // A bet off the ladder, 0.75, goes to 5, and at level 2 the top bet of 10 wraps to 0.5.
        Assert.Equal(5f, GameData.next_bet(0.75f, 1));
        Assert.Equal(0.5f, GameData.next_bet(10, 2));

        World.player = new Player();
        // museum_bonus follows the stored level: 500 with none stored, 2000 at level 10. The prefs
        // are cleared at the end so the level stays out of later tests.
        PlayerPrefs.DeleteAll();
        Assert.Equal(500, GameData.museum_bonus());
        PlayerPrefs.SetInt("level", 10);
        Assert.Equal(2000, GameData.museum_bonus());
        PlayerPrefs.SetInt("level", 25);
        Assert.Equal(5000, World.player.get_bonus_coins());
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void ALineWinsAsDeepAsItsMarksMatchWithWildsStandingIn()
    {
        MarkInfo a = Mark(1), b = Mark(2), wild = Mark(9, "wild");
        LineInfo line = new LineInfo(new JSON("{\"id\": 1, \"pivots\": [0, 0, 0, 0, 0], \"color\": [1, 2, 3]}"));
        MarkInfo won = null;
        // Each reel gets a one-mark column and every pivot is 0, so the line reads those marks in
        // reel order; won comes back through ref as the mark the line pays on.
        Func<MarkInfo[], int> deep = reels => line.CheckWonDeep(Enumerable.Range(0, reels.Length).ToDictionary(i => i, i => new[] { reels[i] }), ref won);
        // The result is the index of the last matching reel: wild, a, a match three reels and give
        // 2, five wilds give 4, and a mismatch on the second reel gives 0.
        Assert.Equal(2, deep(new[] { wild, a, a, b, a }));
        Assert.Same(a, won);
        Assert.Equal(3, deep(new[] { a, wild, a, a, b }));
        Assert.Same(a, won);
        Assert.Equal(4, deep(new[] { wild, wild, wild, wild, wild }));
        Assert.Same(wild, won);
        Assert.Equal(0, deep(new[] { a, b, a, a, a }));
        // Four reels for a line with five pivots give -1.
        Assert.Equal(-1, deep(new[] { a, a, a, a }));
    }

    [Fact]
    public void ASpinResultPaysItsPlayedLinesByRationAndCountsItsMarkTypes()
    {
        SlotModel model = new SlotModel();
        SpinResult result = new SpinResult(model, 2, 2);
        MarkInfo cherry = model.marks_info[0], wild = model.marks_info[9], scatter = model.ex_marks_info[10];
        // Five reels of four marks each: row 0 is marks_info[5] throughout, row 1 is marks_info[1]
        // to [4] then the scatter, row 2 is cherries with the wild on the middle reel, and row 3
        // is marks_info[6], [6], [4], [5], [6].
        for (int i = 0; i < 5; i++)
            result.AddToResult(i, new List<MarkInfo> { model.marks_info[5], i == 4 ? scatter : model.marks_info[i + 1], i == 2 ? wild : cherry, model.marks_info[i < 2 ? 6 : i + 2] });
        Assert.Equal(2 * 25f + 2 * 2f, result.CalculateWonResult());
        Assert.Equal(new[] { 1, 2 }, result.GetWonLines().Select(l => l.line_id));
        Assert.Equal(new[] { 4, 1 }, result.GetWonLines().Select(l => l.line_deep));
        // CheckExtraMark counts the cells by type: here one wild, one scatter and thirteen plain
        // marks.
        Dictionary<EExtraMarkType, int> types = result.CheckExtraMark();
        Assert.Equal(1, types[EExtraMarkType.wild]);
        Assert.Equal(1, types[EExtraMarkType.scatter]);
        Assert.Equal(13, types[EExtraMarkType.mark]);
    }

    [Fact]
    public void TheSlotConfigKeepsTheFirstOfEachIdAndAttachesOnlyToLoadedMarks()
    {
        string file = Path.Combine(Application.dataPath, "Resources", "slotconfig", "rules.json");
        File.WriteAllText(file, "{\"barabans\": [{\"id\": 0, \"marks_on_screen\": 1, \"rotation_direction\": \"UP\", \"x\": 1, \"y\": 2, \"marks\": [1, 2, 1]}]," +
            "\"marks\": [{\"id\": 1, \"name\": \"first\", \"atlas\": \"a\"}, {\"id\": 1, \"name\": \"second\", \"atlas\": \"a\"}, {\"id\": 2, \"name\": \"w\", \"atlas\": \"a\", \"extra\": \"wild\"}]," +
            "\"extra_ads\": [{\"id\": 2, \"barabans\": [{\"baraban_id\": 0, \"marks\": [0]}]}, {\"id\": 2, \"barabans\": [{\"baraban_id\": 0, \"marks\": [2]}]}]," +
            "\"marks_ex\": [{\"id\": 2, \"name\": \"ex\", \"atlas\": \"a\", \"extra\": \"wild\", \"chance\": 1}]," +
            "\"animations\": [{\"id\": 3, \"sprite\": \"s\", \"atlas\": \"a\", \"prefix\": \"p\"}]," +
            "\"win_ration\": [{\"id\": 2, \"ration\": [1, 2]}, {\"id\": 3, \"ration\": [5]}]," +
            "\"lines\": [{\"id\": 1, \"pivots\": [0], \"color\": [0, 0, 0]}, {\"id\": 1, \"pivots\": [5], \"color\": [0]}]}");
        // The model reads the file while it is constructed, so the file can be deleted right
        // after.
        SlotModel model = new SlotModel("rules");
        File.Delete(file);
        Assert.Equal(ERotateDirection.up, model.barabans_info[0].rotate_direction);
        Assert.Equal("first", model.marks_info[1].spriteName);
        Assert.Equal(new[] { 0 }, model.replace_info[EExtraMarkType.wild].replaces[0].original.Keys);
        // Animation 3 has no mark 3 to attach to, and mark 1 has no animation of its own.
        Assert.Null(model.marks_info[1].animationInfo);
        // Ration 2 is shared by the plain and the extra mark with id 2; it has only two entries,
        // so count 5 pays 0.
        Assert.Same(model.marks_info[2].rationInfo, model.ex_marks_info[2].rationInfo);
        Assert.Equal(0f, model.marks_info[2].rationInfo.GetRation(5));
        Assert.Equal(new[] { 0 }, model.lines_info[1].pivots);
        Assert.Equal(17, model.bigwin);

        // Worked: with one wild, the replace entry puts mark 2 at strip position 0 of reel 0,
        // turning 1,2,1 into 2,2,1; a count of 0 puts the original 1 back.
        model.checkExtra(EExtraMarkType.wild, 1);
        Assert.Equal(new[] { 2, 2, 1 }, model.barabans_info[0].marks);
        model.checkExtra(EExtraMarkType.wild, 0);
        Assert.Equal(new[] { 1, 2, 1 }, model.barabans_info[0].marks);

        // A missing config yields no reels and a megawin of 50.
        SlotModel empty = new SlotModel("absent");
        Assert.Empty(empty.barabans_info);
        Assert.Equal(50, empty.megawin);
    }

    [Fact]
    public void ARandomRangeOfAReelWrapsToTheStartOfItsStrip()
    {
        BarabanInfo reel = new BarabanInfo { marks = new[] { 0, 1, 2, 3, 4 } };
        // For every seed, seven draws from a five-mark strip follow each other and wrap. For
        // example, a start at 3 gives 3, 4, 0, 1, 2, 3, 4.
        for (int seed = 0; seed < 5; seed++)
        {
            UnityEngine.Random.seed = seed;
            int[] range = reel.GetRandomRange(7);
            for (int i = 1; i < 7; i++) Assert.Equal((range[i - 1] + 1) % 5, range[i]);
        }
    }

    [Fact]
    public void APriceTotalAddsItsPercentAndTheWheelBonusOnlyWithTheWheel()
    {
        PlayerPrefs.DeleteAll();
        World.player = new Player();
        // The stored wheel bonus of 50 percent counts only when asked for with the wheel. Without
        // it, 1000 + 15% = 1150; with it, 15 + 50 = 65%, giving 1650.
        World.player.set_wheel_purchase_bonus(50);
        Price price = new Price(new JSON("{\"type\": \"coins\", \"count\": 1000, \"cost\": 1.5, \"percent\": 15, \"best_value\": 1, \"most_popular\": 0}"));
        Assert.Equal(1150, price.GetTotal(false));
        Assert.Equal("+15%", price.GetPercentText(false));
        Assert.Equal(1650, price.GetTotal(true));
        Assert.Equal("+65%", price.GetPercentText(true));
        Assert.True(price.isBestValue && !price.isMostPopular);
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void ExperiencePastTheLevelsNeedLevelsUpAndPaysEachReward()
    {
        PlayerPrefs.DeleteAll();
        World.player = new Player();
        List<int> levels = new List<int>();
        Action<int> onLevel = level => levels.Add(level);
        // onLevelUpdated is static, so the handler is removed before the asserts and collects no
        // levels from other tests.
        Player.onLevelUpdated += onLevel;
        World.player.update_experience(449);
        Assert.Empty(levels);
        // Worked: 449 stays below the 450 needed for level 2. Adding 2408 makes 2857 = 450 + 2400
        // + 7, so one call raises two levels, fires the event once for each and leaves 7
        // experience. It also pays 500 and 750 on top of the starting 1000.
        World.player.update_experience(1 + 2400 + 7);
        Player.onLevelUpdated -= onLevel;
        Assert.Equal(new[] { 2, 3 }, levels);
        Assert.Equal(3, World.player.get_level());
        Assert.Equal(7f, World.player.get_experience());
        Assert.Equal(1000f + 500 + 750, World.player.get_monets());
        PlayerPrefs.DeleteAll();
    }
}
