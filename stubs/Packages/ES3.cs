// Working replacement for Easy Save 3's key-value calls, written from the game's calls: values are kept
// as JSON in one file under Application.persistentDataPath, so they survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    public const string defaultFile = "SaveFile.es3";
    static string FilePath => Path.Combine(Application.persistentDataPath, defaultFile);

    static Dictionary<string, JsonElement> Read()
    {
        if (!File.Exists(FilePath)) return new Dictionary<string, JsonElement>();
        return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JsonElement>();
    }

    public static void Save<T>(string key, T value)
    {
        var all = Read();
        all[key] = JsonSerializer.SerializeToElement(value);
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
    }

    /// <summary>The stored value, or defaultValue when the key or the file is missing.</summary>
    public static T Load<T>(string key, T defaultValue)
    {
        var all = Read();
        return all.TryGetValue(key, out var v) ? v.Deserialize<T>() : defaultValue;
    }

    public static void DeleteFile() { if (File.Exists(FilePath)) File.Delete(FilePath); }
}
