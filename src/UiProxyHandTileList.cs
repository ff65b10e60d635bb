/*
 * Mirrors the hand of the actor in one seat. Every frame it feeds that actor's hand, or an empty
 * list when no actor is found, into the base list, then lets the centralizer snap if a match just
 * began. When that actor plays a tile, the tile's view is teleported to this list's screen
 * position and raised to the top.
 */
using DominoLogic;
using RewardedVideo;
using System.Collections.Generic;
using UnityEngine;

public class UiProxyHandTileList : UiViewList<UiProxyHandTile, Tile>, IActorDoesTurn, IActorSwapWithBoneyard
{
	public UiProxyHandCentralizer Centralizer;
	public ActorSeatType SeatType = ActorSeatType.Top;
	/// <summary>
	/// Filled lazily: while the registry returns null, the lookup is repeated on every call.
	/// </summary>
	private ActorController cachedActor;

	protected override void Awake()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
		base.Awake();
	}

	void OnDestroy()
	{
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	void Update()
	{
		ActorController actor = GetActor();
		if (actor != null)
		{
			OnUpdate(actor.PlayerReference.Hand, null);
		}
		else
		{
			OnUpdate(new List<Tile>(), null);
		}
		if (Centralizer)
		{
			// Called after OnUpdate so a forced snap measures the layout with the current tiles.
			Centralizer.OnDataUpdate();
		}
	}

	void IActorDoesTurn.OnActorDoesTurn(ActorController actor, Tile tile)
	{
		if (actor == GetActor())
		{
			TileView tileView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tile);
			tileView.TeleportToScreenPosition(GetScreenPosition());
			SingletonMonoBehaviour<TileViewRegistry>.Instance.PutOnTop(tileView);
		}
	}

	private Vector2 GetScreenPosition()
	{
		// Converts the list's world position through the main camera into screen pixels for the
		// tile view.
		return RectTransformUtility.WorldToScreenPoint(Camera.main, base.transform.position);
	}

	private ActorController GetActor()
	{
		if (cachedActor == null)
		{
			cachedActor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.GetBySeatType(SeatType);
		}
		return cachedActor;
	}

	void IActorSwapWithBoneyard.OnSwapTileWithBoneyard(ActorController actor, Tile oldTile, Tile newTile)
	{
		// Refreshes at once instead of waiting for the next Update; the null check stops a seat
		// with no actor from matching a null actor argument.
		if (actor == GetActor() && actor != null)
		{
			OnUpdate(actor.PlayerReference.Hand, null);
		}
	}
}
