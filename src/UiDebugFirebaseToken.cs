/*
 * A debug tab that fetches the Firebase instance ID token at start and shows it in a text field. A
 * button opens an email composer with the token as the body. Until a fetch succeeds the
 * placeholder text is shown. A canceled or failed fetch only logs an error and keeps the
 * placeholder.
 */
using Firebase.InstanceId;
using UnityEngine;
using UnityEngine.UI;

public class UiDebugFirebaseToken : UiDebugPanelContent
{
    public InputField TokenId;
    public Button Email;

    private string firebaseToken = "Test Firebase token";

    private void Awake()
    {
        Email.onClick.AddListener(SendEmail);
    }

    private void Start()
    {
        GetFirebaseToken();
    }

    public override void Show()
    {
        // Refreshes the field on each show, in case the token arrived while the tab was hidden.
        TokenId.text = firebaseToken;
        base.Show();
    }

    private void SendEmail()
    {
        FMUtils.openNativeEmailComposer("tester@studio.example", "Firebase Token Id", firebaseToken);
    }

    void GetFirebaseToken()
    {
        // The continuation may run off the main thread, so the token is stored and shown on the
        // main thread.
        FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith(task => {
            if (task.IsCanceled)
            {
                Debug.LogError("GetTokenAsync was canceled.");
                return;
            }

            if (task.IsFaulted)
            {
                Debug.LogError("GetTokenAsync encountered an error: " + task.Exception);
                return;
            }

            FMThreadManager.RunOnMainThread(() => {
                firebaseToken = task.Result;
                TokenId.text = firebaseToken;
                Debug.Log("Firebase Token Id: " + firebaseToken);
            });
        });
    }
}
