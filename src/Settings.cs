/*
 * Holds the player's options in a SettingsData object stored in DataCache under one key and
 * exposes each option through a pass-through property. Load runs on Awake: it reads the cached
 * data, or on first run builds defaults, migrates them with the assigned migration company,
 * applies remote config and saves at once. Either way it subscribes to the remote config update,
 * which reapplies remote values once and saves. Save runs on pause, quit and destruction, and does
 * nothing once ClearSettingsData has removed the cache.
 */
using System.Linq;
using Firebase.InstanceId;
using Migration;
using UserInfo;
using UnityEngine;
using CommonSolution;

public class Settings : SingletonMonoBehaviour<Settings>
{
    private const string CacheId = "settings";

    public SettingsMigrationCompany MigrationCompany;

    private SettingsData data;
    /// <summary>
    /// Set by ClearSettingsData; once true, Save does nothing for the rest of this instance's life,
    /// so pause, quit or destruction cannot write the removed cache back.
    /// </summary>
    private bool wereCleared = false;
    private bool isTestingDevice;

    public bool IsFirstSession
    {
        get
        {
            return data.IsFirstSession;
        }
        set
        {
            data.IsFirstSession = value;
        }
    }

    public bool IsSound
    {
        get
        {
            return data.IsSound;
        }
        set
        {
            data.IsSound = value;
        }
    }

    public bool HighlightMatchingTiles
    {
        get
        {
            return data.HighlightMatchingTiles;
        }
        set
        {
            data.HighlightMatchingTiles = value;
        }
    }

    public bool HighlightMatchingTilesChanged
    {
        get
        {
            return data.HighlightMatchingTilesChanged;
        }
        set
        {
            data.HighlightMatchingTilesChanged = value;
        }
    }

    public bool ShowScoringHints
    {
        get
        {
            return data.ShowScoringHints;
        }
        set
        {
            data.ShowScoringHints = value;
        }
    }

    public bool ShowScoringHintsChanged
    {
        get
        {
            return data.ShowScoringHintsChanged;
        }
        set
        {
            data.ShowScoringHintsChanged = value;
        }
    }

    public bool ShowHintSystemOptionsInSettings
    {
        get
        {
            return data.ShowHintSystemOptionsInSettings;
        }
        set
        {
            data.ShowHintSystemOptionsInSettings = value;
        }
    }    

    public int ColorIndex
    {
        get { return data.ColorIndex; }
        set { data.ColorIndex = value; }
    }

    public bool IsTestingDevice
    {
        get
        {
            // The editor always counts as a testing device; on a device the flag is set only by
            // the token check in UpdateSettingsFromRemoteConfig.
            return Application.isEditor || isTestingDevice;
        }
        private set
        {
            isTestingDevice = value;
        }
    }

    public void Save()
    {
        if (wereCleared)
            return;

        DataCache.SaveData(CacheId, data, true); 
    }

    public void Load()
    {
        // Multi-touch is turned off as part of loading, so this happens on Awake.
        Input.multiTouchEnabled = false;
        if (DataCache.HasData(CacheId))
        {
            data = DataCache.LoadData<SettingsData>(CacheId);

            // Cached data that fails to parse falls back to defaults; unlike the first-run branch,
            // this applies no migration or remote config and saves nothing until the next Save.
            if (data == null)
            {
                Debug.LogWarning("Settings: Parsing data failed!");
                data = new SettingsData();
            }
        }
        else
        {
            data = new SettingsData();
            // Migration, remote values and the immediate save run only when no cache exists, so
            // once per install or after the cache has been cleared.
            SettingsMigration.Migrate(data, MigrationCompany); 
            UpdateSettingsFromRemoteConfig();
            Save();
        }

        // Subscribe on an update of remote configs
        RemoteConfigSystem.Instance.ConfigUpdated += OnRemoteConfigUpdated;
    }

    #region Event handlers
    private void OnRemoteConfigUpdated()
    {
        Debug.Log("Settings are downloaded from RemoteConfig");
        // Unsubscribing first means only the first config update after Load is applied.
        RemoteConfigSystem.Instance.ConfigUpdated -= OnRemoteConfigUpdated;

        // Update settings after download update for all remote configs
        UpdateSettingsFromRemoteConfig();
        Save();
    }
    #endregion  

    private void UpdateSettingsFromRemoteConfig()
    {
        var gameConfig = RemoteConfigSystem.Instance.GetGameConfig();
        if (gameConfig != null)
        {
            data.ShowHintSystemOptionsInSettings = gameConfig.ShowHintSystemOptionsInSettings;
            // When the options are shown in settings, remote defaults fill only the options the
            // player has not changed, so ShowScoringHintsChanged being true keeps the player's
            // ShowScoringHints. When the options are hidden, both values are forced to the remote
            // defaults.
            if (data.ShowHintSystemOptionsInSettings)
            {
                // when this active option does not changed in game options directly
                if (!data.ShowScoringHintsChanged)
                {
                    data.ShowScoringHints = gameConfig.ShowScoringHintsByDefault;
                }

                if (!data.HighlightMatchingTilesChanged)
                {
                    data.HighlightMatchingTiles = gameConfig.ShowMatchingTilesByDefault;
                }
            }
            else
            {
                data.ShowScoringHints = gameConfig.ShowScoringHintsByDefault;
                data.HighlightMatchingTiles = gameConfig.ShowMatchingTilesByDefault;
            }

            Debug.Log("Settings are updated from RemoteConfig");
        }

        var testingDeviceIds = RemoteConfigSystem.Instance.GetTestingDevices();
        if (testingDeviceIds != null && testingDeviceIds.Count > 0)
        {
            // The token arrives asynchronously, so IsTestingDevice keeps its earlier value until
            // the continuation runs; a cancelled or failed request leaves it unchanged.
            FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith(task =>
            {
                if (task.IsCanceled || task.IsFaulted)
                    return; 
                
                var playerToken = task.Result;
                IsTestingDevice = testingDeviceIds.Contains(playerToken);

                if (IsTestingDevice)
                    Debug.Log("Testing device is activated!");
            });

        }
    }

    #region Unity methods

    protected override void OnAwake()
    {
        // Settings are loaded before the base Awake logic runs.
        Load();

        base.OnAwake();
    }

    protected override void OnDestruction()
    {
        Save();

        base.OnDestruction();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    #endregion

    public void ClearSettingsData()
    {
        DataCache.RemoveData(CacheId);
        wereCleared = true;
    }
}
