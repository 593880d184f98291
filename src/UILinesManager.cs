using UnityEngine;

/// <summary>
/// The look of the won lines: the interface atlas's sprite they are drawn with.
/// </summary>
public class UILinesManager : MonoBehaviour
{
    public string winLinesSpriteName = "win_line";
}
