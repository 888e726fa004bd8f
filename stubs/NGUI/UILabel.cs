// Stands in for NGUI's UILabel: a widget that prints text.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";

	// The printed size in units of the font's height: the longest line's width and the line
	// count. There is no font here, so each glyph counts as half as wide as it is high, and
	// NGUI's colour codes ([rrggbb] and [-]) take no room.
	public Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			string[] lines = System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = System.Math.Max(longest, line.Length);
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}
