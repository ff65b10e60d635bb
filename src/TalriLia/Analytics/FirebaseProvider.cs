/*
 * Sends analytics events and user properties to Firebase Analytics through IProvider, skipping
 * them when the config's UseFirebaseProvider flag is off. Initialize must run first: it stores the
 * config and starts an asynchronous dependency check. Only if that check reports Available does
 * setup enable collection, set the user id and session durations, and mark status Ready.
 */
using Firebase;
using Firebase.Analytics;
using System;

namespace TalriLia.Analytics
{
    public class FirebaseProvider : IProvider
    {
        private Status status;
        private AnalyticsConfig config;
        /// <summary>
        /// Starts as UnavailableOther and is overwritten only when the dependency check completes.
        /// </summary>
        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        void IProvider.SendEvent(string category, string eventName, params Parameter[] parameters)
        {
            if (!config.UseFirebaseProvider)
                return;

            // With no parameters the event is logged by name alone; category is not sent in either
            // path.
            if (parameters == null || parameters.Length == 0)
            {
                FirebaseAnalytics.LogEvent(eventName);
                return;
            }

            global::Firebase.Analytics.Parameter[] _parameters = new global::Firebase.Analytics.Parameter[parameters.Length];

            for (int i = 0; i < _parameters.Length; i++)
            {
                _parameters[i] = ConvertToFirebaseParameter(parameters[i]);
            }

            FirebaseAnalytics.LogEvent(eventName, _parameters);
        }

        /// <summary>
        /// Checks the double, long and string values in that order, so a parameter carrying several
        /// is sent with the first one set; one with none throws ArgumentException out of SendEvent.
        /// </summary>
        private global::Firebase.Analytics.Parameter ConvertToFirebaseParameter(Parameter param)
        {
            if (param.DoubleValue != null)
                return new  global::Firebase.Analytics.Parameter(param.Id, param.DoubleValue.Value);

            if (param.LongValue != null)
                return new global::Firebase.Analytics.Parameter(param.Id, param.LongValue.Value);

            if (param.StringValue != null)
                return new global::Firebase.Analytics.Parameter(param.Id, param.StringValue);

            throw new ArgumentException($"Can't convert param {param.Id}");
        }

        void IProvider.SetUserProperty(string id, string value)
        {
            if (!config.UseFirebaseProvider)
                return;

            FirebaseAnalytics.SetUserProperty(id, value);
        }

        void IProvider.Initialize(string userId, AnalyticsConfig config)
        {
            this.config = config;
            status = Status.Initializing;

            Log($"Firebase. CheckAndFixDependenciesAsync");

            // Initialize returns before this continuation runs, so status stays Initializing until
            // then, and stays there if the result is anything but Available.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = task.Result;

                Log($"Firebase. CheckAndFixDependenciesAsync is done. Result {task.Result}");

                if (dependencyStatus == DependencyStatus.Available) 
                {
                    InitializeFirebase(userId);
                } 
                });
        }

        Status IProvider.GetStatus()
        {
            return status;
        }

        private void InitializeFirebase(string userId)
        {
            try
            {
                Log("Enabling data collection.");

                FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

                Log("Set user properties.");
                FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
                FirebaseAnalytics.SetUserId(userId);
                // These durations come from static Config members, not from the AnalyticsConfig
                // passed to Initialize.
                FirebaseAnalytics.SetMinimumSessionDuration(Config.MinimumSessionDuration);
                FirebaseAnalytics.SetSessionTimeoutDuration(Config.SessionTimeoutDuration);
            }
            catch (Exception e)
            {
                // Ready is reached only if every call above succeeded; a rethrown exception ends
                // up in the continuation task, not with Initialize's caller.
                status = Status.Error;
                throw e;
            }
            
            status = Status.Ready;
        }

        private void Log(string text)
        {
        }
    }
}
