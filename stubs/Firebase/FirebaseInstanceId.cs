// Stand-in for Firebase.InstanceId: the token is a random id kept in PlayerPrefs.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.InstanceId
{
    public class FirebaseInstanceId
    {
        const string TokenKey = "firebase_instance_id_token";

        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        public Task<string> GetTokenAsync()
        {
            if (!PlayerPrefs.HasKey(TokenKey)) PlayerPrefs.SetString(TokenKey, Guid.NewGuid().ToString("N"));
            return Task.FromResult(PlayerPrefs.GetString(TokenKey));
        }
    }
}
