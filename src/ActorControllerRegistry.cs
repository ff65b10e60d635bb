/*
 * Registry that adds one actor component per player to this game object. The first player created
 * becomes the local PlayerController and later ones get an AiController, each seated by the count
 * of actors already cached. SetSeatsOrder must run before players are created, and Clear destroys
 * the components and resets MyPlayer so the next round starts again with a human.
 */
using System;
using UnityEngine;

using DominoLogic;

public class ActorControllerRegistry : BaseRegistry<ActorControllerRegistry, Player, ActorController>
{
	public PlayerController MyPlayer { get; private set; }

	public ActorSeatType[] SeatsOrder { get; private set; }

	public ActorController GetBySeatType(ActorSeatType seatType)
	{
		return listCache.Find(i => i.SeatType == seatType);
	}

	public void SetSeatsOrder(ActorSeatType[] seatsOrder)
	{
		SeatsOrder = seatsOrder;
	}

	protected override ActorController Create(Player key)
	{
		ActorController ctrl;
		if (MyPlayer == null)
		{
			MyPlayer = gameObject.AddComponent<PlayerController>();
			ctrl = MyPlayer;
		}
		else
		{
			ctrl = gameObject.AddComponent<AiController>();
		}
		
		ctrl.Init(key, GetSeatType(listCache.Count));

		return ctrl;
	}

	public override void Clear ()
	{
		foreach (var actor in listCache)
		{
			Destroy(actor);
		}

		MyPlayer = null;

		base.Clear();
	}

	/// <summary>
	/// Index 0 takes SeatsOrder[0]; a fifth player with four seats gets index 4 and throws.
	/// </summary>
	private ActorSeatType GetSeatType (int playerIndex)
	{
		if (playerIndex >= 0 && playerIndex < SeatsOrder.Length)
		{
			return SeatsOrder[playerIndex];
		}
		throw new ArgumentException(string.Format("No seat for player index {0}. Number of seats: {1}", playerIndex, SeatsOrder.Length));
	}
}
