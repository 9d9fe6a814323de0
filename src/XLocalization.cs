using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts by key, from the key=value lines of Localization.txt beside the program; an unknown key
/// comes back as it is.
/// </summary>
public static class XLocalization
{
    private static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.txt")))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    texts[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
