/*
 * MonoBehaviour that reports which remote config variation the device is in. InjectDependencies
 * subscribes to config updates, loads the last reported variation from PlayerPrefs, and checks
 * once right away. When the variation_id value differs from the saved one, it is saved first and
 * then sent to AppsFlyer and to the Manager as an event named rcid_ followed by the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalriLia.Analytics
{
    public class RemoteConfigVariation : MonoBehaviour
    {
        private const string remoteConfigKey = "variation_id";
        private const string eventKey = "rcid";
        private const string eventValueDefault = "0";
        private const string dataKey = "remote_config_variant";

        private Manager manager;
        private IRemoteConfigSystem remoteConfig;

        private string lastVariant;

        private static string BuildEvent(string value)
        {
            // For example, the value "3" gives "rcid_3".
            return $"{eventKey}_{value}";
        }

        public void InjectDependencies(IRemoteConfigSystem remoteConfig, Manager manager)
        {
            this.remoteConfig = remoteConfig;
            this.manager = manager;

            remoteConfig.ConfigUpdated += UpdateVariation;

            lastVariant = LoadLastVariant();
            UpdateVariation();
        }

        private void UpdateVariation()
        {
            var variant = remoteConfig.GetValueString(remoteConfigKey);

            // A missing or empty value counts as "0", so it is reported as rcid_0.
            if (string.IsNullOrEmpty(variant))
            {
                variant = eventValueDefault;
            }

            if (lastVariant != variant)
            {
                // Saved before sending, so a send that throws is not retried for the same
                // variation.
                lastVariant = variant;
                SaveLastVariant(lastVariant);
                
                try
                {
                    var eventId = BuildEvent(variant);
                    AppsFlyer.trackRichEvent(eventId, new Dictionary<string, string>());
                    manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventId);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private string LoadLastVariant()
        {
            // Returns null when nothing was saved; null differs from any variant, so the first
            // check always reports.
            return PlayerPrefs.GetString(dataKey, null);
        }

        private void SaveLastVariant(string variant)
        {
            PlayerPrefs.SetString(dataKey, variant);
            PlayerPrefs.Save();
        }
    }
}
