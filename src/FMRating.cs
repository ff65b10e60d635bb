/*
 * Keeps one lazily created shared instance whose methods pass straight through to
 * QuaneRioAndroidController for the rating prompt.
 */
using UnityEngine;

public class FMRating
{
	private static FMRating instance;

    public FMRating()
    {
        
    }

    public static FMRating GetInstance()
    {
    	if(instance == null)
    	{
    		instance = new FMRating();
    	}
    	return instance;
    }

    public bool willShowOnNextEvent()
    {
        return QuaneRioAndroidController.willShowRatingOnNextEvent();
    }

    public void registerEventAndTryToShow()
    {
        QuaneRioAndroidController.registerRatingEventAndTryToShow();
    }
}
