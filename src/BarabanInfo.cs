/*
 * Holds one reel's settings read from JSON: its id, the ring of mark ids it carries, how many
 * marks are visible at once, its position and its spin direction. GetRandomRange reads a run of
 * those ids that starts at a random point and wraps around.
 */
using UnityEngine;
using System;
using OnePF;

public class BarabanInfo
{
    public int id;
    public int[] marks = new int[0];
    public int marks_on_screen;

    public Vector2 pos = Vector2.zero;
    public ERotateDirection rotate_direction;

    public void Parse(JSON json)
    {
        id = json.ToInt("id");
        marks_on_screen = json.ToInt("marks_on_screen");
        // The direction text is matched to ERotateDirection without regard to case.
        rotate_direction = (ERotateDirection) Enum.Parse(typeof(ERotateDirection), json.ToString("rotation_direction"), true);

        marks = json.ToArray<int>("marks");

        pos.x = json.ToFloat("x");
        pos.y = json.ToFloat("y");
    }

    /// <summary>
    /// Starts at a random index and walks forward, wrapping to 0 at the end. With 5 marks, start 3
    /// and count 4, the result is marks[3], marks[4], marks[0], marks[1]. A count larger than the
    /// ring repeats ids. Marks must be non-empty when count is positive.
    /// </summary>
    public int[] GetRandomRange(int count)
    {
        int start_index = UnityEngine.Random.Range(0, marks.Length);
        int[] ret = new int[count];

        for (int i = 0; i < count; i++)
        {
            ret[i] = marks[start_index++];
            if (start_index >= marks.Length)
            {
                start_index = 0;
            }
        }
        return ret;
    }
}
