/*
 * Holds the visible symbols of one spin for each reel and works out the winnings. SlotModel passes
 * each reel's list to AddToResult. CalculateWonResult then scores the enabled lines with
 * LineInfo.CheckWonDeep and each symbol's ratio, filling the list that GetWonLines returns.
 * CheckExtraMark and GetMarksByType scan the same table for special symbols.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpinResult
{
    public class WonLineInfo
    {
        public int line_id;
        public float score;
        /// <summary>
        /// This is the last matching reel index from CheckWonDeep, so 2 means three reels.
        /// </summary>
        public int line_deep;
        public WonLineInfo(int id, float score, int deep)
        {
            line_id = id;
            this.score = score;
            line_deep = deep;
        }
    }

    private float bet;
    private int lines_count;

    private SlotModel slotModel;
    /// <summary>
    /// Maps a reel id to its visible symbols, with row 0 first.
    /// </summary>
    private Dictionary<int, MarkInfo[]> result_table = new Dictionary<int, MarkInfo[]>();
    private List<WonLineInfo> won_lines = new List<WonLineInfo>();

    public List<WonLineInfo> GetWonLines()
    {
        return won_lines;
    }

    public SpinResult(SlotModel slotModel, float bet, int lines_count)
    {
        this.slotModel = slotModel;
        this.bet = bet;
        this.lines_count = lines_count;

        result_table = new Dictionary<int, MarkInfo[]>();
    }

    /// <summary>
    /// Takes the last marks_on_screen items and reverses them. For a 32-item list with 3 visible,
    /// items 29, 30 and 31 are stored as [31, 30, 29]. Adding the same reel again replaces its
    /// entry.
    /// </summary>
    public void AddToResult(int baraban_id, List<MarkInfo> marksList)
    {
        int marks_count = slotModel.barabans_info[baraban_id].marks_on_screen;

        List<MarkInfo> marks = marksList.GetRange(marksList.Count - marks_count, marks_count);
        marks.Reverse();
        if (result_table.ContainsKey(baraban_id))
        {
            result_table[baraban_id] = marks.ToArray();
        }
        else
        {
            result_table.Add(baraban_id, marks.ToArray());
        }
    }

    /// <summary>
    /// Expects reel keys 0 to Count-1. Row j is matched to the sprite at the same index through
    /// GetSpriteById.
    /// </summary>
    public List<UIBarabanSprite> GetMarksByType(EExtraMarkType markType, UISlotController controller)
    {
        List<UIBarabanSprite> result = new List<UIBarabanSprite>();

        for (int i = 0; i < result_table.Count; i++)
        {
            for (int j = 0; j < result_table[i].Length; j++)
            {
                if (result_table[i][j].markType == markType)
                {
                    result.Add(controller.barabans[i].GetSpriteById(j));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Counts every visible symbol by type, including those of the default type.
    /// </summary>
    public Dictionary<EExtraMarkType, int> CheckExtraMark()
    {
        Dictionary<EExtraMarkType, int> result = new Dictionary<EExtraMarkType, int>();

        for (int i = 0; i < result_table.Count; i++)
        {

            for (int j = 0; j < result_table[i].Length; j++)
            {
                EExtraMarkType markType = result_table[i][j].markType;
                if (result.ContainsKey(markType))
                {
                    result[markType]++;
                }
                else
                {
                    result.Add(markType, 1);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Lines are numbered from 1 to lines_count, and ids missing from the config are skipped. The
    /// win is bet times the ratio for the run, so bet 2 with ration[2] = 5 gives 10. Only positive
    /// wins are recorded. The paying symbol needs a rationInfo. won_lines is never cleared, so each
    /// call appends.
    /// </summary>
    public float CalculateWonResult()
    {
        float result = 0;
        for (int i = 1; i <= lines_count; i++)
        {
            MarkInfo mark = null;
            if (slotModel.lines_info.ContainsKey(i))
            {
                int deep = slotModel.lines_info[i].CheckWonDeep(result_table, ref mark);
                if (mark != null)
                {
                    float win = bet * mark.rationInfo.GetRation(deep);
                    if (win > 0)
                    {
                        won_lines.Add(new WonLineInfo(i, win, deep));
                        result += win;
                    }
                }
            }
        }
        return result;
    }
}
