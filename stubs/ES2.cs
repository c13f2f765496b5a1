// Stand-in for the Easy Save 2 asset (ES2): "name?tag=x" keeps value x in the file "name" under
// Application.persistentDataPath, one "tag<TAB>value" line a tag, read back on the next start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Save rereads the file, sets one tag and rewrites every line; Load rereads it too, and Exists
/// without ?tag= checks only that the file exists.
/// </summary>
public static class ES2
{
    static string FileOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier.Split('?')[0]);

    static string TagOf(string identifier) => identifier.Contains("?tag=") ? identifier.Substring(identifier.IndexOf("?tag=") + 5) : null;

    static Dictionary<string, string> Read(string file) =>
        File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

    public static bool Exists(string identifier) =>
        TagOf(identifier) == null ? File.Exists(FileOf(identifier)) : Read(FileOf(identifier)).ContainsKey(TagOf(identifier));

    public static void Save<T>(T value, string identifier)
    {
        var file = FileOf(identifier);
        var tags = Read(file);
        tags[TagOf(identifier)] = value is DateTime time ? time.ToString("o") : Convert.ToString(value, CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, tags.Select(p => p.Key + "\t" + p.Value));
    }

    public static T Load<T>(string identifier) =>
        (T)Convert.ChangeType(Read(FileOf(identifier))[TagOf(identifier)], typeof(T), CultureInfo.InvariantCulture);
}
