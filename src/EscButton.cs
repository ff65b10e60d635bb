/*
 * Routes each Escape key press to the handler on top of a stack, so the most recently pushed
 * screen answers Escape first. Callers push a handler when they open and pop it when they close.
 * Pushing the shared locker makes Escape do nothing for everything beneath it. The whole stack is
 * emptied whenever a scene unloads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscButton : SingletonMonoBehaviour<EscButton>
{
    public static readonly EscButtonLocker Locker = new EscButtonLocker();
    private readonly Stack<IEscButtonHandler> handlers = new Stack<IEscButtonHandler>();

    public void PushHandler(IEscButtonHandler handler)
    {
        handlers.Push(handler);
    }

    public void PushLocker()
    {
        handlers.Push(Locker);
    }

    public IEscButtonHandler PopHandler()
    {
        return handlers.Pop();
    }

    public void PopHandlerIfThis(IEscButtonHandler handler)
    {
        // Peek needs a non-empty stack. The pop happens only when this handler is on top, so a
        // handler buried under others stays where it is.
        if (handlers.Peek() == handler)
        {
            handlers.Pop();
        }
    }

    protected override void OnAwake()
    {
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        base.OnAwake();
    }

    private void Update () {
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        OnPressEscButton();
	    }
    }

    private void OnPressEscButton()
    {
        if (handlers.Count > 0)
        {
            handlers.Peek().OnEscButtonPressed();
        }
    }

    private void OnSceneLoaded()
    {
    }

    private void OnSceneUnloaded(Scene scene)
    {
        handlers.Clear();
    }
}
