/*
 * Reads config values by key, either typed or as strings, and raises ConfigUpdated;
 * RemoteConfigSystem implements it.
 */
using System;

public interface IRemoteConfigSystem
{
    event Action ConfigUpdated;

    T GetValue<T>(string key);

    string GetValueString(string key);
}
