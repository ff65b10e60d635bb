/*
 * Creates one shared instance on first request and subscribes it to
 * QuaneRioEventManager.onNotificationAction. The next notification event runs the callback last
 * passed to registerEventAndTryToShow.
 */
using UnityEngine;
using System;

public class FMNotifications
{
	private static FMNotifications instance;

    private System.Action onNotificationAction;

    public FMNotifications()
    {
        QuaneRioEventManager.onNotificationAction += notificationOnAction;
    }

    public static FMNotifications GetInstance()
    {
    	if(instance == null)
    	{
    		instance = new FMNotifications();
    	}
    	return instance;
    }

    public void update()
    {

    }

    public bool willShowOnNextEvent()
    {
        return false;
    }

    public void registerEventAndTryToShow(System.Action onUserAction)
    {
        onNotificationAction = onUserAction;
    }

    private void notificationOnAction()
    {
        if (onNotificationAction != null)
        {
            onNotificationAction();
            // Cleared after the call, so later events do nothing until a new callback is
            // registered.
            onNotificationAction = null;
        }      
    }
}
