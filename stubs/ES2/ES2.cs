// Stand-in for ES2 (Easy Save 2): values saved under paths "File.txt?tag=name" (one tag in a
// file) or "File.txt" (the whole file). Each file lives under Application.persistentDataPath and
// holds a JSON object tag -> value, written and read by LitJson, so saves outlast the program.
using System;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

public static class ES2
{
    // LitJson reads and writes objects only, so a value travels inside one.
    class Box<T>
    {
        public T v;
    }

    public static void Save<T>(T value, string path)
    {
        Write(path, value);
    }

    public static void Save<T>(T[] value, string path)
    {
        Write(path, value);
    }

    /// <summary>
    /// Throws when the file or the tag is missing (callers check Exists first).
    /// </summary>
    public static T Load<T>(string path)
    {
        return Read<T>(path);
    }

    public static T[] LoadArray<T>(string path)
    {
        return Read<T[]>(path);
    }

    /// <summary>
    /// "File.txt": the file exists; "File.txt?tag=name": the tag is in the file.
    /// </summary>
    public static bool Exists(string path)
    {
        string file;
        string tag;
        Split(path, out file, out tag);
        if (!File.Exists(file))
        {
            return false;
        }
        return tag == null || ReadFile(file).ContainsKey(tag);
    }

    /// <summary>
    /// Removes the file, or only the tag from it. Nothing happens when either is missing.
    /// </summary>
    public static void Delete(string path)
    {
        string file;
        string tag;
        Split(path, out file, out tag);
        if (!File.Exists(file))
        {
            return;
        }
        if (tag == null)
        {
            File.Delete(file);
            return;
        }
        JsonData data = ReadFile(file);
        ((IDictionary)data).Remove(tag);
        File.WriteAllText(file, data.ToJson());
    }

    // A path without a tag keeps its value under the empty tag.
    static void Write<T>(string path, T value)
    {
        string file;
        string tag;
        Split(path, out file, out tag);
        JsonData data = File.Exists(file) ? ReadFile(file) : ReadFile(null);
        data[tag ?? ""] = JsonMapper.ToObject(JsonMapper.ToJson(new Box<T> { v = value }))["v"];
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, data.ToJson());
    }

    static T Read<T>(string path)
    {
        string file;
        string tag;
        Split(path, out file, out tag);
        if (!File.Exists(file))
        {
            throw new FileNotFoundException("ES2: no file " + path, file);
        }
        JsonData data = ReadFile(file);
        if (!data.ContainsKey(tag ?? ""))
        {
            throw new InvalidOperationException("ES2: no tag " + path);
        }
        JsonData box = new JsonData();
        box["v"] = data[tag ?? ""];
        return JsonMapper.ToObject<Box<T>>(box.ToJson()).v;
    }

    // The file's JSON object; an empty one for a null file.
    static JsonData ReadFile(string file)
    {
        JsonData data = file == null ? new JsonData() : JsonMapper.ToObject(File.ReadAllText(file));
        data.SetJsonType(JsonType.Object);
        return data;
    }

    static void Split(string path, out string file, out string tag)
    {
        int at = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = at < 0 ? null : path.Substring(at + 5);
        file = Path.Combine(Application.persistentDataPath, at < 0 ? path : path.Substring(0, at));
    }
}
