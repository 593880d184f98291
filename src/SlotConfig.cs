/*
 * Fills a SlotModel from a JSON text asset under Resources/slotconfig. The sections are read in an
 * order the data depends on: reels, then symbols, then extra_ads replacement rules, which look up
 * both. After those come extra symbols, then animations and win ratios, which attach to symbols
 * already loaded. Every section is optional, and a missing asset leaves the model unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class SlotConfig
{
    private SlotModel slotModel;

    public SlotConfig(SlotModel slotModel)
    {
        this.slotModel = slotModel;
    }

    public void ReadConfig(string name)
    {
        // A name such as "vk1" loads Resources/slotconfig/vk1.
        TextAsset asset = (TextAsset)Resources.Load("slotconfig/" + name, typeof(TextAsset));
        if (asset == null)
        {
            return;
        }

        JSON json = new JSON(asset.text);

        if (json.fields.ContainsKey("barabans"))
        {
            JSON[] barabans = json.ToArray<JSON>("barabans");
            // The reel dictionary is replaced as a whole, and a duplicate reel id makes Add throw.
            // The other sections keep the first entry for a repeated id and skip the rest.
            slotModel.barabans_info = new Dictionary<int, BarabanInfo>();

            for (int i = 0; i < barabans.Length; i++)
            {
                BarabanInfo baraban_info = new BarabanInfo();
                baraban_info.Parse(barabans[i]);
                slotModel.barabans_info.Add(baraban_info.id, baraban_info);
            }
        }

        if (json.fields.ContainsKey("marks"))
        {
            JSON[] marks = json.ToArray<JSON>("marks");
            for (int i = 0; i < marks.Length; i++)
            {
                MarkInfo mark_info = new MarkInfo(marks[i]);
                if (!slotModel.marks_info.ContainsKey(mark_info.id))
                {
                    slotModel.marks_info.Add(mark_info.id, mark_info);
                }
            }
        }

        if (json.fields.ContainsKey("extra_ads"))
        {
            JSON[] extras = json.ToArray<JSON>("extra_ads");
            for (int i = 0; i < extras.Length; i++)
            {
                // ReplaceInfo reads both reels and symbols, so this section must follow them.
                // Rules are keyed by mark type, so only the first rule per type is kept.
                ReplaceInfo replace_info = new ReplaceInfo(extras[i], slotModel.barabans_info, slotModel.marks_info);
                if (!slotModel.replace_info.ContainsKey(replace_info.markType))
                {
                    slotModel.replace_info.Add(replace_info.markType, replace_info);
                }
            }
        }

        // Extra symbols live in their own dictionary, so an id may appear both here and among the
        // regular marks.
        if (json.fields.ContainsKey("marks_ex"))
        {
            JSON[] marks = json.ToArray<JSON>("marks_ex");
            for (int i = 0; i < marks.Length; i++)
            {
                MarkInfo mark_info = new MarkInfo(marks[i]);
                if (!slotModel.ex_marks_info.ContainsKey(mark_info.id))
                {
                    slotModel.ex_marks_info.Add(mark_info.id, mark_info);
                }
            }
        }

        // Animations attach only to regular marks, and entries with no matching id are dropped.
        if (json.fields.ContainsKey("animations"))
        {
            JSON[] anims = json.ToArray<JSON>("animations");
            for (int i = 0; i < anims.Length; i++)
            {
                AnimationInfo anim = new AnimationInfo(anims[i]);
                if (slotModel.marks_info.ContainsKey(anim.id))
                {
                    slotModel.marks_info[anim.id].animationInfo = anim;
                }
            }
        }

        // One ratio table can attach to both a regular and an extra symbol with the same id; the
        // two share a single instance.
        if (json.fields.ContainsKey("win_ration"))
        {
            JSON[] win_rations = json.ToArray<JSON>("win_ration");
            for (int i = 0; i < win_rations.Length; i++)
            {
                RationInfo win_ration = new RationInfo(win_rations[i]);
                if (slotModel.marks_info.ContainsKey(win_ration.id))
                {
                    slotModel.marks_info[win_ration.id].rationInfo = win_ration;
                }

                if (slotModel.ex_marks_info.ContainsKey(win_ration.id))
                {
                    slotModel.ex_marks_info[win_ration.id].rationInfo = win_ration;
                }
            }
        }

        if (json.fields.ContainsKey("lines"))
        {
            JSON[] lines = json.ToArray<JSON>("lines");
            for (int i = 0; i < lines.Length; i++)
            {
                LineInfo line_info = new LineInfo(lines[i]);
                if (!slotModel.lines_info.ContainsKey(line_info.id))
                {
                    slotModel.lines_info.Add(line_info.id, line_info);
                }
            }
        }

        // Bigwin and megawin override SlotModel's defaults only when they are present.
        if (json.fields.ContainsKey("bigwin"))
        {
            slotModel.bigwin = json.ToInt("bigwin");
        }

        if (json.fields.ContainsKey("megawin"))
        {
            slotModel.megawin = json.ToInt("megawin");
        }
    }
}
