/*
 * Analytics provider that forwards events to GoogleAnalyticsV4. Initialize stores the config and
 * must run first, because both send methods read config.UseGoogleAnalyticsProvider and return
 * early when it is false. Generic events reach Google Analytics only when they carry no
 * parameters. Manager.SendGACustomEvent uses SendCustomEvent when a label is needed. User
 * properties are accepted and ignored.
 */
using System;
using UnityEngine;

namespace TalriLia.Analytics
{
    public class GoogleAnalyticsProvider : IProvider
    {
        private Status status;
        private AnalyticsConfig config;


        /// <summary>
        /// Any event that has parameters is dropped silently, because only category and action are
        /// mapped onto the hit.
        /// </summary>
        void IProvider.SendEvent(string category, string eventName, params Parameter[] parameters)
        {
            if (!config.UseGoogleAnalyticsProvider) return;
                        
            if (parameters == null || parameters.Length == 0)
            {
                var ev = new EventHitBuilder();
                ev.SetEventCategory(category); // required
                ev.SetEventAction(eventName);  // required
			
                GoogleAnalyticsV4.Instance.LogEvent( ev );
            }
        }

        public void SendCustomEvent(string category, string eventAction, string eventLabel)
        {
            if (!config.UseGoogleAnalyticsProvider) return;
                        
            var ev = new EventHitBuilder();
            ev.SetEventCategory(category); // required
            ev.SetEventAction(eventAction);  // required
            ev.SetEventLabel(eventLabel); // optional
		
            GoogleAnalyticsV4.Instance.LogEvent( ev );
        }

        void IProvider.SetUserProperty(string id, string value)
        {
        }

        /// <summary>
        /// Status goes from Initializing to Ready, or to Error if GoogleAnalyticsV4 initialization
        /// throws. The exception is rethrown, and Manager then lists this provider as failed.
        /// </summary>
        void IProvider.Initialize(string userId, AnalyticsConfig config)
        {
            this.config = config;
            status = Status.Initializing;
            try
            {
                Log("Initializing GoogleAnalyticsProvider");
                GoogleAnalyticsV4.Instance.sendLaunchEvent = true;
                GoogleAnalyticsV4.Instance.Initialize(userId);
                Log("GoogleAnalyticsProvider is ready");
            }
            catch (Exception exception)
            {
                status = Status.Error;
                Log("GoogleAnalyticsProvider has error");
                throw exception;
            }

            status = Status.Ready;
        }

        Status IProvider.GetStatus()
        {
            return status;
        }

        /// <summary>
        /// Logging does nothing here.
        /// </summary>
        private void Log(string text)
        {
        }
    }
}
