using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// UILabel that can strip NGUI markup from its text.
/// </summary>
public class PAUILabel : UILabel
{
	// [rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [c], [sub] [sup], [url=...] and their closing tags.
	static readonly Regex s_TextTag = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	public void ClearTextTag()
	{
		if (string.IsNullOrEmpty(text))
			return;

		text = s_TextTag.Replace(text, string.Empty);
	}
}
