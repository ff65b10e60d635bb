/*
 * Central analytics dispatcher that sends events and user properties out to every registered
 * provider. The constructor registers providers without duplicates, sets the user id, and then
 * starts initialization. Each provider's Initialize runs synchronously on the calling thread, and
 * a background task then polls that provider until it leaves Initializing. When all tasks finish,
 * providers in Error are collected in NotInitializedProviders and Inited becomes true, so callers
 * must wait for Inited before reading that list. Sends first drop categories that the remote
 * config ignores, lowercase the event id, and wrap each provider call so one throwing provider
 * does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace TalriLia.Analytics
{
    public class Manager
    {
        private RemoteConfig remoteConfig;
        /// <summary>
        /// Filled from a background continuation once initialization completes; before that it is
        /// empty.
        /// </summary>
        public List<IProvider> NotInitializedProviders = new List<IProvider>();
        
        public string UserId { get; private set; }
        public AnalyticsConfig Config { get; private set; }
        /// <summary>
        /// Set to true by the ContinueWhenAll continuation on a thread-pool thread.
        /// </summary>
        public bool Inited { get; private set; }

        private List<IProvider> providers = new List<IProvider>();

        /// <summary>
        /// Order matters: UserId must be set before InitializeProviders passes it to each provider.
        /// </summary>
        public Manager(string userId, AnalyticsConfig config, RemoteConfig remoteConfig, params IProvider[] providers)
        {
            Log("Start. UserId " + userId);
            Config = config;
            this.remoteConfig = remoteConfig;

            foreach (var provider in providers)
            {
                RegisterProvider(provider);
            }

            ChangeUserId(userId);
            InitializeProviders();
        }

        /// <summary>
        /// One task per provider. A provider whose Initialize throws gets a task that returns false
        /// right away, so the array has no null entries, which ContinueWhenAll requires.
        /// </summary>
        private void InitializeProviders()
        {
            var tasks = new Task[providers.Count];

            for (var i = 0; i < tasks.Length; i++)
            {
                var provider = providers[i];
                try
                {
                    provider.Initialize(UserId, Config);
                    tasks[i] = Task.Factory.StartNew(() =>
                    {
                        Log("Wait for " + provider.GetType());
                        // Polls every 100 ms on a pool thread; a provider that stays in
                        // Initializing keeps this task, and therefore Inited, from completing.
                        while (provider.GetStatus() == Status.Initializing)
                        {
                            Task.Delay(TimeSpan.FromMilliseconds(100)).Wait();
                        }

                        Log("Finish waiting for " + provider.GetType() + " Result " + provider.GetStatus());
                        return provider.GetStatus() == Status.Ready;
                    });
                }
                catch (Exception exception)
                {
                    Log("Failed to initialize provider: " + provider.GetType());
                    Debug.LogException(exception);
                    tasks[i] = Task.Factory.StartNew(() => false);
                }
            }

            // Runs after every task has ended and re-reads the statuses directly; only providers
            // reporting Error are recorded as not initialized.
            Task.Factory.ContinueWhenAll(tasks, t =>
            {
                Log("Initialization is done");

                foreach (var provider in providers)
                {
                    if (provider.GetStatus() == Status.Error)
                    {
                        NotInitializedProviders.Add(provider);
                    }
                }
                Inited = true;
            });
        }

        /// <summary>
        /// Duplicate registrations, compared with Equals, are ignored, so each provider receives
        /// each event once.
        /// </summary>
        private void RegisterProvider(IProvider provider)
        {
            if (!providers.Contains(provider))
            {
                providers.Add(provider);
            }
        }

        public void ChangeUserId(string userId)
        {
            UserId = userId;
        }

        /// <summary>
        /// Sends only to GoogleAnalyticsProvider instances, with the action lowercased and the
        /// category and label left as given; for example, action "Test_GA" goes out as "test_ga".
        /// </summary>
        public void SendGACustomEvent(string category, string eventAction, string eventLabel)
        {
            if(remoteConfig.IsGroupIgnored(category)) return;

            eventAction = eventAction.ToLowerInvariant();

            Log("Send Event only in GA " + eventAction);
            foreach (var provider in providers)
            {
                var gaProvider = provider as GoogleAnalyticsProvider;
                if (gaProvider == null)
                {
                    continue;
                }
                
                try
                {
                    gaProvider.SendCustomEvent(category, eventAction, eventLabel);
                }
                catch (Exception exception)
                {
                    Log("Failed to send event to GA provider");
                    Debug.LogException(exception);
                }
            }
        }

        public void SendEvent(string category, string eventId, params Parameter[] parameters)
        {
            if (remoteConfig.IsGroupIgnored(category)) return;

            // Lowercasing here means providers receive ids in lowercase whatever casing the caller
            // used; parameters pass through unchanged.
            eventId = eventId.ToLowerInvariant();

            Log("Send Event " + eventId);
            foreach (var provider in providers)
            {
                try
                {
                    provider.SendEvent(category, eventId, parameters);
                }
                catch (Exception exception)
                {
                    Log("Failed to send event to provider: " + provider.GetType());
                    Debug.LogException(exception);
                }
            }

        }

        /// <summary>
        /// Unlike the send methods, properties are not filtered by remote-config groups. The id is
        /// lowercased after the log line, so the log shows the caller's casing.
        /// </summary>
        public void SetUserProperty(string propertyId, string value)
        {
            Log("Set Property "+propertyId+": " + value);
            propertyId = propertyId.ToLowerInvariant();

            foreach (var provider in providers)
            {
                try
                {
                    provider.SetUserProperty(propertyId, value);
                }
                catch (Exception exception)
                {
                    Log("Failed to set user property to provider: " + provider.GetType());
                    Debug.LogException(exception);
                }
            }
        }

        /// <summary>
        /// Logging does nothing here.
        /// </summary>
        private void Log(string text)
        {
        }
    }
}
