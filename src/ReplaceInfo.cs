/*
 * Describes how one extra symbol is written into reel strips. For each listed reel and strip index
 * it records the id that was there and the extra symbol's id. MakeReplace then either writes the
 * extra symbol in or restores the originals, directly in the shared BarabanInfo.marks arrays. Any
 * later GetRandomRange draw sees the change.
 */
using System.Collections.Generic;
using OnePF;

public class ReplaceInfo
{
    public int mark_id;
    public EExtraMarkType markType;

    public Dictionary<int, BarabanReplaceInfo> replaces = new Dictionary<int, BarabanReplaceInfo>();

    /// <summary>
    /// The original ids are captured here, so this must run after the reels are parsed and before
    /// any replacement. The id must exist in marks_info, and every listed reel must exist in
    /// barabans. A repeated reel or index makes Dictionary.Add throw.
    /// </summary>
    public ReplaceInfo(JSON json, Dictionary<int, BarabanInfo> barabans, Dictionary<int, MarkInfo> marks_info)
    {
        mark_id = json.ToInt("id");
        markType = marks_info[mark_id].markType;



        JSON[] js_replaces = json.ToArray<JSON>("barabans");

        for (int i = 0; i < js_replaces.Length; i++)
        {
            int baraban_id = js_replaces[i].ToInt("baraban_id");
            int[] marks = js_replaces[i].ToArray<int>("marks");

            BarabanReplaceInfo barabanReplaceInfo = new BarabanReplaceInfo();
            for (int j = 0; j < marks.Length; j++)
            {
                barabanReplaceInfo.original.Add(marks[j], barabans[baraban_id].marks[marks[j]]);
                barabanReplaceInfo.replacement.Add(marks[j], mark_id);
            }

            replaces.Add(baraban_id, barabanReplaceInfo);
        }
    }

    /// <summary>
    /// A positive count writes the extra symbol, for example count 3. A count of zero or less
    /// restores the recorded ids. Each call overwrites the same indexes, so repeated calls are
    /// harmless.
    /// </summary>
    public void MakeReplace(Dictionary<int, BarabanInfo> barabans, int count)
    {
        foreach (KeyValuePair<int, BarabanReplaceInfo> kv in replaces)
        {
            if (count > 0)
            {
                foreach (KeyValuePair<int, int> it in kv.Value.replacement)
                {
                    barabans[kv.Key].marks[it.Key] = it.Value;
                }
            }
            else
            {

                foreach (KeyValuePair<int, int> it in kv.Value.original)
                {
                    barabans[kv.Key].marks[it.Key] = it.Value;
                }
            }
        }
    }

    /// <summary>
    /// Both maps use the strip index as key and a mark id as value.
    /// </summary>
    public class BarabanReplaceInfo
    {
        public Dictionary<int, int> original = new Dictionary<int, int>();
        public Dictionary<int, int> replacement = new Dictionary<int, int>();
    }
}
