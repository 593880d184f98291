/*
 * Describes one payline: the row it crosses on each reel, its colour and optional vertical offsets
 * per reel. CheckWonDeep walks the line across a table of visible marks and finds how long the
 * matching run from the first reel is, with wild marks matching anything. ShowLine builds the line
 * object once through GenerateLine and caches it in line_go. It then fades the line, animates the
 * matching sprites and pops a score label. GenerateLabelWonScore reads line_go's transform, so
 * GenerateLine must have run before it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OnePF;

public class LineInfo
{
    public int id;
    /// <summary>
    /// Entry i is the row index on reel i. It is used both as a table index and to find sprites, so
    /// it needs one entry per reel.
    /// </summary>
    public int[] pivots = new int[0];
    public Color lineColor = Color.white;

    public GameObject line_go;
    
    /// <summary>
    /// Optional vertical offsets per reel, added in the line's local space. If the array is shorter
    /// than the reel count, the remaining reels get no offset.
    /// </summary>
    private int[] dy = new int[0];

    public LineInfo(JSON json)
    {
        id = json.ToInt("id");
        pivots = json.ToArray<int>("pivots");
        int[] color_arr = json.ToArray<int>("color");

        if (json.fields.ContainsKey("dy"))
        {
            dy = json.ToArray<int>("dy");
        }

        // Fewer than three colour entries leave the line white. Alpha is always 255.
        if (color_arr.Length > 2)
        {
            lineColor = new Color32((byte)color_arr[0],
                                    (byte)color_arr[1],
                                    (byte)color_arr[2],
                                    255);
        }
    }

    /// <summary>
    /// Returns the zero-based index of the last reel in the matching run, or -1. Mark ends up as
    /// the paying symbol. Matching is by object reference, and a leading wild takes on the first
    /// different symbol it meets. Trace for [wild, B, wild, C]: i0 is the same object, so the
    /// result is 0. i1 makes mark B, so 1. At i2 the wild matches, so 2. At i3 C breaks the run, so
    /// the method returns 2 with B. Reel 0 is read before the bounds check, so it must exist.
    /// </summary>
    public int CheckWonDeep(Dictionary<int, MarkInfo[]> table, ref MarkInfo mark)
    {
        int won_deep = -1;
        mark = table[0][pivots[0]];

        for (int i = 0; i < pivots.Length; i++)
        {
            // A missing reel or a too-short column gives -1, but mark has already been set to reel
            // 0's symbol.
            if (!table.ContainsKey(i) || table[i].Length <= pivots[i])
            {
                return -1;
            }

            MarkInfo other_mark = table[i][pivots[i]];

            if (mark.markType == EExtraMarkType.wild && !object.ReferenceEquals(mark, other_mark))
            {
                mark = other_mark;
                won_deep++;
            }
            else if (object.ReferenceEquals(mark, other_mark) || other_mark.markType == EExtraMarkType.wild)
            {
                won_deep++;
            }
            else
            {
                break;
            }
        }
        return won_deep;
    }

    /// <summary>
    /// Fades the line from alpha 1 to 0 over 1.5 s and calls OnEndShowLine when the fade ends. For
    /// a win, reels 0 through line_deep are animated inclusive, because line_deep is the last
    /// matching reel index and not a count.
    /// </summary>
    public void ShowLine(UISlotController slotController, SpinResult.WonLineInfo wonInfo = null, Action<UITweener> OnEndShowLine = null)
    {
        if (line_go == null)
        {
            GenerateLine(slotController);
        }

        if (line_go != null)
        {
            TweenAlpha tween = TweenAlpha.Begin(line_go, 1.5f, 0);
            tween.from = 1;
            tween.method = UITweener.Method.EaseIn;
            tween.OnEndTweenAction = OnEndShowLine;

        }

        if (wonInfo != null)
        {
            for (int i = 0; i <= wonInfo.line_deep; i++)
            {
                slotController.barabans[i].AnimateSprite(pivots[i]);
            }

            GenerateLabelWonScore(slotController, wonInfo.score);
        }
    }

    /// <summary>
    /// Places one point per reel at the sprite of its pivot row, converted into the line's local
    /// space and shifted by dy. It then adds points 200 units beyond the first and last reel, so
    /// the line runs past the reels. The object name pads the id, so id 3 gives "Line_03".
    /// </summary>
    public void GenerateLine(UISlotController slotController)
    {
        line_go = new GameObject("Line_" + id.ToString().PadLeft(2, '0'));
        line_go.transform.parent = slotController.transform;
        line_go.transform.localScale = Vector3.one;
        line_go.transform.localPosition = new Vector3(0, 0, -1);

        UILineRenderer lineRenderer = line_go.AddComponent<UILineRenderer>();
        lineRenderer.atlas = slotController.InterfaceAtlas;
        lineRenderer.spriteName = slotController.m_lines_manager.winLinesSpriteName;
        lineRenderer.lineWidth = 5;

        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < slotController.barabans.Length; i++)
        {
            Vector3 world_pos = slotController.barabans[i].GetSpritePosition(pivots[i]);
            Vector3 localPos = line_go.transform.InverseTransformPoint(world_pos);

            if (i < dy.Length)
            {
                localPos.y += dy[i];
            }

            points.Add(localPos);
        }

        Vector3 left = points[0];
        left.x -= 200;
        points.Insert(0, left);

        Vector3 right = points[points.Count - 1];
        right.x += 200;
        points.Add(right);

        lineRenderer.points = points.ToArray();
        lineRenderer.color = lineColor;
        lineRenderer.MarkAsChanged();
    }

    /// <summary>
    /// Anchors the label on the middle reel: ceil(n*0.5)-1 gives index 2 for 5 pivots and index 1
    /// for 4. The label grows from scale 10 to 100 over 1 s and is destroyed at 1.05 s, just after
    /// the tween ends. The format shows up to two decimals, so 12.5 gives "12.5" and 3 gives "3".
    /// </summary>
    public void GenerateLabelWonScore(UISlotController slotController, float score)
    {
        int mid_baraban = Mathf.CeilToInt(pivots.Length * 0.5f) - 1;
        Vector3 world_pos = slotController.barabans[mid_baraban].GetSpritePosition(pivots[mid_baraban]);
        Vector3 localPos = line_go.transform.InverseTransformPoint(world_pos);

        if (mid_baraban < dy.Length)
        {
            localPos.y += dy[mid_baraban];
        }
        
        localPos.z = -2;

        GameObject lb = new GameObject("WON_LABEL");
        lb.transform.parent = slotController.transform;
        lb.transform.localPosition = localPos;
        UILabel label = lb.AddComponent<UILabel>();
        label.depth = 10;
        label.color = lineColor;
        label.font = World.GameFont;
        label.effectStyle = UILabel.Effect.Outline;
        label.effectColor = Color.black;
        label.text = string.Format("{0:0.##}", score);
        
        lb.transform.localScale = new Vector3(10, 10, 1);
        TweenScale scale = TweenScale.Begin(lb, 1, new Vector3(100, 100, 0));
        scale.method = UITweener.Method.EaseOut;
        GameObject.Destroy(lb, 1.05f);
    }
}
