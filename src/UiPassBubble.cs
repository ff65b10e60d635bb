/*
 * Plays this bubble's appear animation whenever the actor in the seat matching its SeatType passes
 * a turn. Passes by actors in other seats are ignored.
 */
using UnityEngine;

public class UiPassBubble : MonoBehaviour, IActorPassTurn
{
    public Animator Anim;
    public ActorSeatType SeatType = ActorSeatType.Top;

    private void Awake()
    {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void IActorPassTurn.OnActorPassTurn(ActorController actor)
    {
        if (actor.SeatType == this.SeatType)
        {
            // The trigger name must match a trigger parameter in the Animator.
            Anim.SetTrigger("OnAppear");
        }
    }
}
