/*
 * Exercises shared services in a fresh world: the game events dispatcher, the scene loader, the
 * escape button handler stack and the pause counter. Small helper classes count how often they are
 * called and record completion, so each test compares counters after running engine frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreServicesTests
{
    class EscHandler : IEscButtonHandler
    {
        public int Pressed;
        public void OnEscButtonPressed() { Pressed++; }
    }

    class Waiter : MonoBehaviour
    {
        public bool Done;
        public IEnumerator Wait(float seconds) { yield return GamePause.Wait(seconds); Done = true; }
    }

    class LeavingListener : MonoBehaviour, IMenuLoadRequest
    {
        public int Heard;
        /// <summary>
        /// The listener leaves the dispatcher while the event is still being delivered; the other
        /// subscriber must still receive it.
        /// </summary>
        void IMenuLoadRequest.OnMenuLoadRequest() { Heard++; GameEventsDispatcher.Instance.Unsubscribe(this); }
    }

    [Fact]
    public void AHandlerThatUnsubscribesWhileHandlingAnEventLetsTheOthersHearIt()
    {
        GameWorld.Start(seed: 1);
        var first = new GameObject("First").AddComponent<LeavingListener>();
        var second = new GameObject("Second").AddComponent<LeavingListener>();
        GameEventsDispatcher.Instance.Subscribe(first);
        GameEventsDispatcher.Instance.Subscribe(second);

        // Emitting twice shows that each listener heard the event once and that an unsubscribed
        // listener gets nothing more.
        GameEventsDispatcher.Instance.Emit<IMenuLoadRequest>(i => i.OnMenuLoadRequest());
        GameEventsDispatcher.Instance.Emit<IMenuLoadRequest>(i => i.OnMenuLoadRequest());
        Assert.Equal((1, 1), (first.Heard, second.Heard));
    }

    [Fact]
    public void SceneLoaderRecordsOnlyFirstLoadedScenesAndThrowsForAnUnknownType()
    {
        GameWorld.Start(seed: 1);
        Scenes.Register();
        var state = GameData.Instance.State;

        SceneLoader.Instance.Load(SceneType.Menu);
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(SceneType.Menu, state.LastScene);
        Assert.Equal(SceneType.Menu, SceneLoader.Instance.CurrentSceneDesc.Type);

        // Loading GDPR after Menu leaves LastScene at Menu while PrevSceneDesc becomes Menu, so
        // only some scene types are recorded as the last scene.
        SceneLoader.Instance.Load(SceneType.GDPR);
        Assert.Equal(SceneType.Menu, state.LastScene);
        Assert.Equal(SceneType.Menu, SceneLoader.Instance.PrevSceneDesc.Type);

        // A value outside the SceneType members makes Load throw a plain Exception.
        Assert.Throws<Exception>(() => SceneLoader.Instance.Load((SceneType)99));
    }

    [Fact]
    public void EscapeGoesToTheTopHandlerOnlyAndALockerSwallowsIt()
    {
        GameWorld.Start(seed: 1);
        var bottom = new EscHandler();
        var top = new EscHandler();
        EscButton.Instance.PushHandler(bottom);
        EscButton.Instance.PushHandler(top);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((1, 0), (top.Pressed, bottom.Pressed));

        // With a locker on top, escape reaches neither handler.
        EscButton.Instance.PushLocker();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((1, 0), (top.Pressed, bottom.Pressed));

        // PopHandler removes the locker; PopHandlerIfThis(bottom) does nothing because top is
        // uppermost, and PopHandlerIfThis(top) removes top, leaving bottom to get the next press.
        EscButton.Instance.PopHandler();
        EscButton.Instance.PopHandlerIfThis(bottom);
        EscButton.Instance.PopHandlerIfThis(top);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((1, 1), (top.Pressed, bottom.Pressed));
    }

    [Fact]
    public void PauseStretchesGamePauseWaitAndNests()
    {
        GameWorld.Start(seed: 1);
        var waiter = new GameObject("Waiter").AddComponent<Waiter>();
        waiter.StartCoroutine(waiter.Wait(0.5f));
        // Two pauses and one resume leave the game still paused, so 60 frames do not complete the
        // half-second wait.
        GamePause.Instance.Pause();
        GamePause.Instance.Pause();
        GamePause.Instance.Resume();
        Engine.Frames(60);
        Assert.False(waiter.Done);

        // The second resume unpauses the game; the third one must be tolerated, and 20 more frames
        // then finish the wait.
        GamePause.Instance.Resume();
        GamePause.Instance.Resume();
        Engine.Frames(20);
        Assert.True(waiter.Done);
    }
}
