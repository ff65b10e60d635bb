/*
 * Holds the list of analytics groups that remote config asks to ignore. The constructor subscribes
 * to ConfigUpdated and loads once, so data is set before IsGroupIgnored is first called. Each
 * update reads the analytics_config value as Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalriLia.Analytics
{
    
    public class RemoteConfig
    {
        [Serializable]
        private class Data
        {
            public List<String> IgnoreGroups = new List<string>();
        }

        private const string configKey = "analytics_config";
        
        private readonly IRemoteConfigSystem remoteConfig;
        private Data data;

        public RemoteConfig(IRemoteConfigSystem remoteConfig)
        {
            this.remoteConfig = remoteConfig;
            remoteConfig.ConfigUpdated += UpdateConfig;
            UpdateConfig();
        }

        public bool IsGroupIgnored(string groupName)
        {
            // Exact, case-sensitive match against the ignored group names.
            return data.IgnoreGroups.FindIndex(ignore => ignore == groupName) != -1;
        }

        private void UpdateConfig()
        {
            try
            {
                data = remoteConfig.GetValue<Data>(configKey);                    
            }
            catch (Exception exception)
            {
                Debug.LogError("Can't undate analytics remote config.");
                Debug.LogException(exception);
            }
            
            // If a read throws, data keeps its previous list. It becomes an empty list, ignoring
            // nothing, only when nothing was ever loaded or the read returns null.
            if (data == null)
            {
                data = new Data();
            }
        }
    }
}
