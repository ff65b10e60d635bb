// Stand-in for Firebase.InstanceId of the Firebase Unity SDK: the token is a random id made once and kept in PlayerPrefs.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.InstanceId
{
    public sealed class FirebaseInstanceId
    {
        const string TokenKey = "stand_in_firebase_instance_id_token";

        FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        /// <summary>A completed task with this install's token.</summary>
        public Task<string> GetTokenAsync()
        {
            string token = PlayerPrefs.GetString(TokenKey, "");
            if (string.IsNullOrEmpty(token))
            {
                token = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(TokenKey, token);
            }
            return Task.FromResult(token);
        }
    }
}
