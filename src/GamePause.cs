/*
 * Counts nested pause requests so each Pause needs a matching Resume, and provides a coroutine
 * wait that stands still while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePause : SingletonMonoBehaviour<GamePause> 
{
    private int pausedTimes = 0;

    public static IEnumerator Wait(float seconds)
    {
        while (seconds > 0)
        {
            // Time only counts down on unpaused frames; the coroutine yields every frame.
            if (Instance.IsPause == false)
            {
                seconds -= Time.deltaTime;
            }
            yield return 0;
        }
    }

    public bool IsPause
    {
        get { return pausedTimes > 0; }
    }

    public void Pause()
    {
        pausedTimes += 1;
    }

    public void Resume()
    {
        pausedTimes -= 1;
        // Extra Resume calls are clamped at zero so they cannot cancel a later Pause.
        if (pausedTimes < 0)
        {
            pausedTimes = 0;
        }
    }
}
