/*
 * Holds the parsed slot configuration and runs spins. Spin creates a SpinResult and fills each UI
 * reel with 32 symbols drawn from its strip, sometimes dropping an extra symbol into the visible
 * window. It records the visible part and starts the reels. The latest result is kept for
 * GetSpinResult and later scoring. The checkExtra method switches strip replacements on or off,
 * and InitAtlases assigns atlases and then reports completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SlotModel
{
    public Dictionary<int, MarkInfo> ex_marks_info = new Dictionary<int, MarkInfo>();
    public Dictionary<int, MarkInfo> marks_info = new Dictionary<int, MarkInfo>();
    public Dictionary<int, BarabanInfo> barabans_info = new Dictionary<int, BarabanInfo>();
    public Dictionary<int, LineInfo> lines_info = new Dictionary<int, LineInfo>();
    public Dictionary<EExtraMarkType, ReplaceInfo> replace_info = new Dictionary<EExtraMarkType, ReplaceInfo>();

    private Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();
    private Action onInitedAction;

    private SpinResult spinResult;

    /// <summary>
    /// Defaults, replaced by the config's bigwin and megawin when present.
    /// </summary>
    public int bigwin = 17;
    public int megawin = 50;

    private int counter;

    public SlotModel(string configName)
    {
        SlotConfig config = new SlotConfig(this);
        config.ReadConfig(configName);
    }

    public SlotModel()
    {
        SlotConfig config = new SlotConfig(this);
        config.ReadConfig("vk1");
    }

    /// <summary>
    /// Types with no replacement rule are ignored. A positive count inserts the extra symbol, and
    /// any other count restores the strip.
    /// </summary>
    public void checkExtra(EExtraMarkType markType, int count)
    {
        if (replace_info.ContainsKey(markType))
        {
            replace_info[markType].MakeReplace(barabans_info, count);
        }
    }

    /// <summary>
    /// The reel array is indexed by reel id, so ids must run from 0 to Count-1. Each reel gets one
    /// symbol more than it shows, so 3 visible marks give 4.
    /// </summary>
    public void GenerateBarabans(UISlotController controller)
    {
        controller.barabans = new UIBaraban[barabans_info.Count];

        foreach (KeyValuePair<int, BarabanInfo> kv in barabans_info)
        {
            controller.barabans[kv.Key] = UIBarabanTools.GenerateBaraban(kv.Value, controller, GenerateSpriteList(kv.Value.id, kv.Value.marks_on_screen + 1));
        }
    }

    /// <summary>
    /// Builds a result from lists of exactly the visible size. It does not touch the UI or the
    /// stored spinResult.
    /// </summary>
    public SpinResult spin(float bet, int lines_count)
    {
        SpinResult result = new SpinResult(this, bet, lines_count);

        foreach (KeyValuePair<int, BarabanInfo> kv in barabans_info)
        {
            result.AddToResult(kv.Key, GenerateSpriteList(kv.Key, kv.Value.marks_on_screen));
        }
        return result;
    }

    /// <summary>
    /// Reel i spins for time_rotation + 0.2*i seconds, so 2 s gives 2.0, 2.2 and 2.4.
    /// </summary>
    public void Spin(float bet, int lines_count, UIBaraban[] ui_barabans, float time_rotation)
    {
        spinResult = new SpinResult(this, bet, lines_count);
        GenerateBarabans(ui_barabans);

        for (int i = 0; i < ui_barabans.Length; i++)
        {
            ui_barabans[i].Spin(time_rotation + (i * 0.2f), 0f);
        }
    }

    /// <summary>
    /// Loop index i is used as the reel id in barabans_info. The last marks_on_screen entries of
    /// each list are the ones AddToResult treats as visible.
    /// </summary>
    void GenerateBarabans(UIBaraban[] ui_barabans)
    {
        int markCount = 32;
        Dictionary<int, int> barabanExNumber = GetExMarks();

        for (int i = 0; i < ui_barabans.Length; i++)
        {
            List<MarkInfo> barabanList = GenerateSpriteList(i, markCount);

            foreach (KeyValuePair<int, int> kv in barabanExNumber)
            {
                if (kv.Value == i)
                {
                    int position = UnityEngine.Random.Range(0, barabans_info[i].marks_on_screen);

                    // Position p in [0, marks_on_screen) maps to index Count-1-p; with 3 visible
                    // marks that is 31, 30 or 29. Two extra symbols on one reel may pick the same
                    // slot, and the later one wins.
                    barabanList[barabanList.Count - position - 1] = ex_marks_info[kv.Key];
                }
            }

            if (spinResult != null)
            {
                spinResult.AddToResult(i, barabanList);
            }
            ui_barabans[i].InitMarkList(barabanList);
        }
    }

    public void Stop(UIBaraban[] ui_barabans)
    {
        for (int i = 0; i < ui_barabans.Length; i++)
        {
            // Reels stop 0.15 s apart in index order.
            ui_barabans[i].Stop(0.15f * i);
        }
    }

    /// <summary>
    /// Each extra symbol passes CanInsert on its own and picks a reel uniformly from 0 to Count-1.
    /// The map goes from extra symbol id to reel index.
    /// </summary>
    private Dictionary<int, int> GetExMarks()
    {
        Dictionary<int, int> replace_sprites = new Dictionary<int, int>();

        foreach (KeyValuePair<int, MarkInfo> kv in ex_marks_info)
        {
            if (kv.Value.CanInsert())
            {
                int baraban_id = UnityEngine.Random.Range(0, barabans_info.Count);
                replace_sprites.Add(kv.Key, baraban_id);
            }
        }
        return replace_sprites;
    }

    /// <summary>
    /// Every id on the strip must exist in marks_info, or the lookup throws.
    /// </summary>
    public List<MarkInfo> GenerateSpriteList(int baraban_id, int count)
    {
        int[] marks = barabans_info[baraban_id].GetRandomRange(count);
        List<MarkInfo> markInfos = new List<MarkInfo>();

        for (int i = 0; i < marks.Length; i++)
        {
            markInfos.Add(marks_info[marks[i]]);
        }
        return markInfos;
    }

    public SpinResult GetSpinResult()
    {
        return spinResult;
    }

    /// <summary>
    /// Atlases are assigned synchronously, so onInitedAction runs before this returns; it must not
    /// be null.
    /// </summary>
    public void InitAtlases(Action onInitedAction)
    {
        counter = 0;

        this.onInitedAction = onInitedAction;
        LoadAtlases();
    }

    private void LoadAtlases()
    {
        counter = marks_info.Count + ex_marks_info.Count;

        foreach (KeyValuePair<int, MarkInfo> kv in marks_info)
        {
            kv.Value.SetAtlas();
        }

        foreach (KeyValuePair<int, MarkInfo> kv in ex_marks_info)
        {
            kv.Value.SetAtlas();
        }

        onInitedAction();
    }

    ~SlotModel()
    {

    }
}
