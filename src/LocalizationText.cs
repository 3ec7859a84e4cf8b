using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the selected language, read from Resources/lang/CODE.txt as key=value lines. A key with
/// no text, or a language with no file, gives the key itself.
/// </summary>
public static class LocalizationText
{
    static Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void SetLanguage(string langCode)
    {
        texts = new Dictionary<string, string>();
        var file = Resources.Load<TextAsset>("lang/" + langCode);
        if (file == null)
            return;
        foreach (var line in file.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    public static string GetText(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
