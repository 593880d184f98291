using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Writes each prize's amount on its sector of the wheel; sectors are in WheelWin order.
/// </summary>
public class WheelWinManager : MonoBehaviour
{
    public UILabel[] sectors;

    public void Init(Dictionary<WheelWin, int> prizes, WheelWinExt ext)
    {
        foreach (KeyValuePair<WheelWin, int> prize in prizes)
        {
            sectors[(int)prize.Key].text = prize.Key == WheelWin.magic_box ? GetWinText(prize.Value.ToString(), ext) : prize.Value.ToString();
        }
    }

    /// <summary>
    /// The magic box holds a discount, a bonus percent on purchases, or an extra pack of each
    /// extra mark.
    /// </summary>
    public static string GetWinText(string value, WheelWinExt ext)
    {
        return ext == WheelWinExt.discount ? "+" + value + "% on purchases" : "+" + value + " of each extra mark";
    }
}
