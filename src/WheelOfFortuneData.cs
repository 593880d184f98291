/// <summary>
/// Plain data: WheelOfFortuneResult holds a count and three name strings that start empty, and
/// WheelOfFortuneData holds six strings set from WheelWin values via ToString.
/// </summary>
public class WheelOfFortuneResult
{
	public int count;
	public string textureName = string.Empty;
	public string spriteName = string.Empty;
	public string name = string.Empty;
}

public class WheelOfFortuneData {
	internal string w1 = WheelWin.scatter.ToString(),
		w2 = WheelWin.treasury.ToString(),
		w3 = WheelWin.bonus.ToString(),
		w4 = WheelWin.crystals.ToString(),
		w5 = WheelWin.wild.ToString(),
		w6 = WheelWin.magic_box.ToString();
}
