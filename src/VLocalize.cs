using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VLocalize
{
	const string REPLACE_SYMBOL = "$";

	public const bool enableLocalize = true;

	public static bool isLanguageSet = false;

	static HashSet<Text> translated = new HashSet<Text>();

    public static void SetLanguage(string langCode)
    {
        LocalizationText.SetLanguage(langCode);

        isLanguageSet = true;
    }

    /// <summary>
    /// Sets the default only if no language was chosen, so an earlier explicit call wins.
    /// </summary>
    public static void SetLanguage()
    {
		if (isLanguageSet) 
		{
			return;
		}

		//По умолчанию китайский
		LocalizationText.SetLanguage("ZH");

		isLanguageSet = true;
    }

	/// <summary>
	/// Turns each text into a key: trim, lowercase, capital first letter. For example, "  PLAY game
	/// " becomes "Play game". Each text is translated once; texts already translated are skipped.
	/// </summary>
	public static void Translate(Text[] texts)
	{              
		if (!isLanguageSet) 
		{
			SetLanguage ();
		}

		translated.RemoveWhere (t => t == null);

		foreach (var text in texts) 
		{
			if (!translated.Add (text))
			{
				continue;
			}

			var s = text.text;
			s = s.Trim();
			s = s.ToLower();
			s = UppercaseFirst(s);
			text.text = LocalizationText.GetText(s);
		}

	}

	static string UppercaseFirst(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return s;
		}

		char[] a = s.ToCharArray();
		a[0] = char.ToUpper(a[0]);

		return new string (a);
	}


	/// <summary>
	/// The label's current text is the key. "$" is replaced after lookup, so "Level $" with "3"
	/// gives "Level 3".
	/// </summary>
	public static void Translate(Text label, string value)
	{
		if (!isLanguageSet) 
		{
			SetLanguage ();
		}

		label.text = LocalizationText.GetText (label.text);

		label.text = label.text.Replace (REPLACE_SYMBOL, value);
	}
}
