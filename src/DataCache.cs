using System;
using System.IO;
using FullSerializer;
using UnityEngine;

/// <summary>
/// Records kept as JSON files under persistentDataPath, one per id, written through FullSerializer.
/// </summary>
public static class DataCache
{
    public static readonly fsSerializer Serializer = new fsSerializer();

    private static string GetPath(string id)
    {
        return Path.Combine(Application.persistentDataPath, id + ".json");
    }

    public static bool HasData(string id)
    {
        return File.Exists(GetPath(id));
    }

    /// <summary>
    /// Returns null (the default) when the record is missing or can't be read.
    /// </summary>
    public static T LoadData<T>(string id)
    {
        T result = default(T);
        if (!HasData(id))
        {
            return result;
        }
        try
        {
            var data = fsJsonParser.Parse(File.ReadAllText(GetPath(id)));
            Serializer.TryDeserialize(data, ref result).AssertSuccessWithoutWarnings();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            result = default(T);
        }
        return result;
    }

    /// <summary>
    /// With useTemp the record is written to a temporary file first and then moved in place, so a
    /// failed write leaves the old record whole.
    /// </summary>
    public static void SaveData<T>(string id, T data, bool useTemp)
    {
        fsData serialized;
        Serializer.TrySerialize(data, out serialized).AssertSuccessWithoutWarnings();
        var json = fsJsonPrinter.CompressedJson(serialized);
        var path = GetPath(id);
        if (useTemp)
        {
            var tempPath = path + ".tmp";
            File.WriteAllText(tempPath, json);
            File.Move(tempPath, path, true);
        }
        else
        {
            File.WriteAllText(path, json);
        }
    }

    public static void RemoveData(string id)
    {
        File.Delete(GetPath(id));
    }
}
