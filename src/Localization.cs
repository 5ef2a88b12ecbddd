using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// UI strings from Resources/Localization, formatted with the given arguments.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> strings;

    public static string Get(string key, params object[] args)
    {
        if (strings == null)
        {
            strings = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
        }
        return string.Format(strings[key], args);
    }
}
