/*
 * Shows its content only while it is the local player's turn. It is hidden in Awake, refreshed on
 * each turn change and on match load, and hidden when a match or the game finishes.
 */
using UnityEngine;

public class UiMyTurnLabel : MonoBehaviour,
    INextTurn,
    IMatchLoad,
    IMatchFinished,
    IGameFinished
{
    public GameObject Content;

    private void Awake()
    {
        Content.SetActive(false);
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void INextTurn.OnNextTurn(ActorController prevActor, ActorController nextActor)
    {
        UpdateUi();
    }

    void IMatchLoad.OnMatchLoad()
    {
        UpdateUi();
    }

    void IMatchFinished.OnMatchFinished(int betterTeam)
    {
        Content.SetActive(false);
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
    {
        Content.SetActive(false);
    }

    private void UpdateUi()
    {
        // Requires MyPlayer to be registered whenever a turn changes or a match loads.
        Content.SetActive(SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.IsMyTurn());
    }
}
