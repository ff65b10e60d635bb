// Stand-in for the maker's native alert bridge FMAlert: logs the alert as [alert] and, as if the user tapped its first button, answers on the next frame.
using System;
using StandIns;
using UnityEngine;

public class FMAlert
{
    static FMAlert instance;

    FMAlert()
    {
    }

    public static FMAlert GetInstance()
    {
        if (instance == null) instance = new FMAlert();
        return instance;
    }

    public void showAlert(string title, string message, string buttonText, Action onButton)
    {
        Debug.Log("[alert] " + title + ": " + message + " [" + buttonText + "]");
        Press(buttonText, onButton);
    }

    public void showQuestionAlert(string title, string message, string okText, Action onOk, string cancelText, Action onCancel)
    {
        Debug.Log("[alert] " + title + ": " + message + " [" + okText + "] [" + cancelText + "]");
        Press(okText, onOk);
    }

    static void Press(string buttonText, Action onButton)
    {
        Later.Run(1, () =>
        {
            Debug.Log("[alert] pressed " + buttonText);
            onButton?.Invoke();
        });
    }
}
