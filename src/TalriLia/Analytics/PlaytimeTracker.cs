/*
 * MonoBehaviour that reports app launches and focused playtime through a Manager.
 * InjectDependencies must supply the Manager before Start, because Start sends launch events right
 * away. Each launch increments and saves the stored launch number and sends a launch event that
 * includes the network type. While the app is focused, Update collects frame time and adds it in
 * five-second steps to the saved playtime; each whole-minute change updates a minutes user
 * property and, when duplicate single events are enabled, may send stepped milestone events. All
 * events use the auto_tracker group, so remote config can ignore them together.
 */
using UnityEngine;

namespace TalriLia.Analytics
{
    public class PlaytimeTracker : MonoBehaviour
    {
        /// <summary>
        /// Public so that RemoteConfigVariation sends its events under the same group.
        /// </summary>
        public const string GroupAutoTracker = "auto_tracker";
        
        private const string eventLaunch = "fm_app_launch";
        private const string paramLaunchNumber = "number";
        private const string paramLaunchInternet = "internet";

        private const string eventLaunchInternetMobile = "fm_app_launch_internet_mobile";
        private const string eventLaunchInternetWifi = "fm_app_launch_internet_wifi";
        private const string eventLaunchInternetOffline = "fm_app_launch_internet_offline";

        private const string propertyPlayedMinutes = "fm_played_minutes";

        private const int playtimeSendIntervalInSeconds = 5;
        /// <summary>
        /// Limits one frame's contribution to one second, so a long hitch or a resume adds at most
        /// one second of playtime.
        /// </summary>
        private const float limitDeltaTime = 1;

        /// <summary>
        /// Launch numbers that produce an event: launch 20 sends "fm_app_session_20", while launch
        /// 21 sends nothing.
        /// </summary>
        private static readonly StepIdLong EventAppSession = new StepIdLong(GroupAutoTracker, "fm_app_session_{0}", new long[]{1,2,3,4,5,10,20,30,50,100,200,300,400,500,1000,2000,5000,10000
        });
        private static readonly StepIdLong EventPlayedMinutes = new StepIdLong(GroupAutoTracker, "fm_played_{0}_minutes", new long[]{1,2,3,4,5,10,30});
        private static readonly StepIdLong EventPlayedHours = new StepIdLong(GroupAutoTracker, "fm_played_{0}_hours", new long[]{1,2,3,4,5,10,30,50,100,500,1000, 5000});


        private Manager manager;
        /// <summary>
        /// Seconds not yet added to the saved total; this value lives only in memory and is not
        /// kept between runs.
        /// </summary>
        private float playtimeInSeconds = 0;

        public void InjectDependencies(Manager manager)
        {
            this.manager = manager;
        }
        
        private void Start()
        {
            // On first launch the played time is reset to zero before Launch counts this launch.
            if (Data.Get.FirstLaunch)
            {
                FirstLaunch();
            }
            Launch();
        }

        private void OnApplicationQuit()
        {
            // Saves on quit, because during play the data is saved only when the whole-minute
            // count changes.
            Data.Save();
        }

        private void Update()
        {
            UpdatePlaytime();
        }
        
        private void UpdatePlaytime()
        {
            if (Application.isFocused)
            {
                var deltaSeconds = Mathf.Min(Time.unscaledDeltaTime, limitDeltaTime);
                playtimeInSeconds += deltaSeconds;

                // The check is strictly greater: 5.3 accumulated adds 5 and keeps 0.3, while
                // exactly 5.0 waits for the next frame. At most one interval is added per frame,
                // which is enough because the frame delta is capped at one second.
                if (playtimeInSeconds > playtimeSendIntervalInSeconds)
                {
                    playtimeInSeconds -= playtimeSendIntervalInSeconds;
                    AddPlaytime(playtimeSendIntervalInSeconds);
                }
            }
        }

        private void FirstLaunch()
        {
            Data.Get.FirstLaunch = false;
            Data.Save();

            SetPlayedTime(0);
        }

        private void AddPlaytime(int seconds)
        {
            SetPlayedTime(Data.Get.PlayedSeconds + seconds);
        }

        private void SetPlayedTime(long seconds)
        {
            // Integer division: going from 119 to 124 seconds moves minutes from 1 to 2, so the
            // property "2" and the event fm_played_2_minutes are sent. Hours change only when
            // minutes cross a multiple of 60, so 3600 seconds sends fm_played_1_hours.
            var oldPlayedMinutes = Data.Get.PlayedSeconds/60;
            var newPlayedMinutes = seconds/60;

            var oldPlayedHours = oldPlayedMinutes/60;
            var newPlayedHours = newPlayedMinutes/60;
            
            // Stored before the check, but saved only when the whole-minute count changes.
            Data.Get.PlayedSeconds = seconds;

            if (newPlayedMinutes != oldPlayedMinutes)
            {
                Debug.LogFormat("Send {0} minutes. Time {1}", newPlayedMinutes, Time.time);
                Data.Save();
                
                manager.SetUserProperty(propertyPlayedMinutes, newPlayedMinutes.ToString());

                if (Config.SendDuplicatedSingleEvents)
                {
                    EventPlayedMinutes.TrySend(manager, newPlayedMinutes);
                    
                    // Nested inside the minute check, which is enough because an hour change
                    // always comes with a minute change.
                    if (newPlayedHours != oldPlayedHours)
                    {
                        EventPlayedHours.TrySend(manager, newPlayedHours);
                    }
                }
            }
        }

        private void Launch()
        {
            // Incremented and saved before sending, so the event carries this launch's number.
            Data.Get.LaunchNumber++;
            Data.Save();

            manager.SendEvent(GroupAutoTracker, eventLaunch,
                new Parameter(paramLaunchInternet, GetInternetName()),
                new Parameter(paramLaunchNumber, Data.Get.LaunchNumber));

            if (Config.SendDuplicatedSingleEvents)
            {
                // One network-specific event per launch, matching the internet parameter sent
                // above.
                switch (Application.internetReachability)
                {
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                        manager.SendEvent(GroupAutoTracker, eventLaunchInternetMobile);
                        break;
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        manager.SendEvent(GroupAutoTracker, eventLaunchInternetWifi);
                        break;
                    case NetworkReachability.NotReachable:
                        manager.SendEvent(GroupAutoTracker, eventLaunchInternetOffline);
                        break;
                }

                EventAppSession.TrySend(manager, Data.Get.LaunchNumber);
            }
        }

        /// <summary>
        /// Value for the launch event's internet parameter; anything other than carrier data or
        /// local network reports "offline".
        /// </summary>
        private static string GetInternetName()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return "mobile";
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return "wifi";
                default:
                    return "offline";
            }
        }
    }
}
