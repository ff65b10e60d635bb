/*
 * Plays the tile sound when an actor takes a turn and the scoring sound when a turn scores. It
 * subscribes to the event dispatcher at Awake and unsubscribes on destroy. The events' arguments
 * are not used.
 */
using System.Collections.Generic;
using DominoLogic;
using S3;
using UnityEngine;

public class GameSoundHandler : MonoBehaviour, IActorDoesTurn, ITurnScore
{
    void Awake()
    {
        GameEventsDispatcher.Instance.Subscribe(this);
    }

    void OnDestroy()
    {
        if (GameEventsDispatcher.Instance)
        {
            GameEventsDispatcher.Instance.Unsubscribe(this);
        }
    }

    void IActorDoesTurn.OnActorDoesTurn(ActorController actor, Tile tile)
    {
        AudioManager.Instance.Play(AudioManager.SoundType.PutTile);
    }

    void ITurnScore.OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score)
    {
        AudioManager.Instance.Play(AudioManager.SoundType.AllFivesTurnScore);
    }
}
