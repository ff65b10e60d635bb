// Stand-in for Unity's SystemInfo: the device id is a random id made once per data folder and kept in PlayerPrefs.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        const string DeviceIdKey = "stand_in_device_unique_identifier";

        /// <summary>Stable for one data folder, as a device's id is for one install.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = PlayerPrefs.GetString(DeviceIdKey, "");
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(DeviceIdKey, id);
                }
                return id;
            }
        }
    }
}
