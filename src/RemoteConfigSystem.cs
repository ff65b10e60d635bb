using System;
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

/// <summary>
/// Remote config values by key. Initialize takes the defaults shipped in Resources and raises
/// OnConfigReady and ConfigUpdated; before it, every value is null. A value is JSON, given as an
/// object or as a string.
/// </summary>
public class RemoteConfigSystem : Singleton<RemoteConfigSystem>, IRemoteConfigSystem
{
    private const string DefaultsPath = "RemoteConfigDefaults";

    private Dictionary<string, fsData> values;

    public event Action OnConfigReady;
    public event Action ConfigUpdated;

    public void Initialize()
    {
        values = fsJsonParser.Parse(Resources.Load<TextAsset>(DefaultsPath).text).AsDictionary;

        if (OnConfigReady != null)
        {
            OnConfigReady();
        }
        if (ConfigUpdated != null)
        {
            ConfigUpdated();
        }
    }

    public T GetValue<T>(string key)
    {
        T result = default(T);
        fsData data;
        if (values == null || !values.TryGetValue(key, out data))
        {
            return result;
        }
        if (data.IsString)
        {
            data = fsJsonParser.Parse(data.AsString);
        }
        DataCache.Serializer.TryDeserialize(data, ref result).AssertSuccessWithoutWarnings();
        return result;
    }

    public string GetValueString(string key)
    {
        fsData data;
        if (values == null || !values.TryGetValue(key, out data))
        {
            return null;
        }
        return data.IsString ? data.AsString : data.ToString();
    }
}
