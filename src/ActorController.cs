/*
 * Base component for one seat's actor that holds its player and seat, announces hand, boneyard,
 * reward and turn-start events through the game events dispatcher, and forwards turn actions to
 * the current game mode. Subclasses override the On hooks and call back into PassTurn or PlayTurn,
 * which emit their event before handing the move to the mode.
 */
using RewardedVideo;
using System.Collections.Generic;
using UnityEngine;

using DominoLogic;

public class ActorController : MonoBehaviour
{
	public Player PlayerReference { get; private set; }

	public ActorSeatType SeatType { get; private set; }

	/// <summary>
	/// Must run before any query, since IsMyTurn and GetPlayableTiles ask the mode about
	/// PlayerReference.
	/// </summary>
	public	virtual void Init(Player player, ActorSeatType seatType)
	{
		PlayerReference = player;
		SeatType = seatType;
	}

	public virtual void OnTakeTileFromHand(Tile tile)
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorTakeTileFromHand>(i => {
			i.OnActorTakeTileFromHand(this, tile);
		});
	}

	public virtual void OnTakeTileFromBoneyard(Tile tile)
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorTakeTileFromBoneyard>(i => {
			i.OnActorTakeTileFromBoneyard(this, tile);
		});
	}

	public virtual void OnRewardTileFromBoneyard(Tile tile, RewardType type)
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IRewardPlayer>(i => {
			i.OnRewardPlayer(this, tile, type);
		});
	}

	/// <summary>
	/// The base only announces the turn start; subclasses read turnScoreOnPrevTurn to delay their
	/// own move.
	/// </summary>
	public virtual void OnStartTurn(bool turnScoreOnPrevTurn)
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorStartTurn>(i => {
			i.OnActorStartTurn(this);
		});
	}

	/// <summary>
	/// Empty hook; PlayerController overrides it to reset its selection state.
	/// </summary>
	public virtual void OnFinishTurn()
	{

	}

	public bool IsMyTurn()
	{
		return SingletonMonoBehaviour<GameController>.Instance.Mode.IsPlayersTurn(PlayerReference);
	}

    public void PassTurn()
    {
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorPassTurn>(i => {
			i.OnActorPassTurn(this);
		});
		SingletonMonoBehaviour<GameController>.Instance.Mode.PassTurn();
    }

	/// <summary>
	/// onTileConnector is where tileFromHand is attached, while the event carries only the tile.
	/// </summary>
	public void PlayTurn(TileConnector onTileConnector, Tile tileFromHand)
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorDoesTurn>(i => {
			i.OnActorDoesTurn(this, tileFromHand);
		});

		SingletonMonoBehaviour<GameController>.Instance.Mode.PlayTurn(onTileConnector, tileFromHand);
	}

	public List<Tile> GetPlayableTiles()
	{
		return SingletonMonoBehaviour<GameController>.Instance.Mode.GetPlayableTilesForTurn(PlayerReference);
	}
}
