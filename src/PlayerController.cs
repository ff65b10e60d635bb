/*
 * Handles the local human seat: it tracks the selected hand tile and the currently playable tiles,
 * and automates only steps the player has no choice in. At turn start it computes playable tiles
 * and, if none fit, opens the boneyard when drawing is possible or else passes after a delay.
 * After each draw or rewarded tile it recomputes them, closing the boneyard when something fits or
 * closing and passing once the boneyard is empty. Selection and playable tiles are reset at turn
 * start and finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DominoLogic;

public class PlayerController : ActorController
{
	public Tile SelectedTileInHand { get; private set; }

	public List<Tile> ActiveTilesInHand { get; private set; }

	public override void Init(Player player, ActorSeatType seatType)
	{
		base.Init(player, seatType);

		// No tiles are playable until a turn begins.
		ActiveTilesInHand = GameLogic.EmptySet;
	}

	public void SelectTile(Tile tile)
	{
		// Null clears the selection and is still announced; a tile not in the hand is logged and
		// the selection stays as it was.
		if (tile == null || PlayerReference.HasTile(tile))
		{
			SelectedTileInHand = tile;

			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IPlayerSelectTile>(i => {
				i.OnPlayerSelectTile(tile);
			});
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("You can't select tile which isn't presented in the hand. Requested tile {0}", tile);
		}
	}

	public override void OnTakeTileFromHand(Tile tile)
	{
		// Drops the selection when that tile leaves the hand, so it never refers to a tile no
		// longer held.
		if (SelectedTileInHand == tile)
		{
			SelectedTileInHand = null;
		}

		base.OnTakeTileFromHand(tile);
	}

	public override void OnTakeTileFromBoneyard(DominoLogic.Tile tile)
	{
		base.OnTakeTileFromBoneyard(tile);
		float delay = GetConfig().PlayerDelayToCloseBoneyard;
		CheckPlayableTilesAndCloseBoneyard(delay);
	}

	public override void OnRewardTileFromBoneyard(DominoLogic.Tile tile, RewardedVideo.RewardType type)
	{
		base.OnRewardTileFromBoneyard(tile, type);
		// Rewarded tiles close the boneyard after a fixed half second instead of the configured
		// draw delay.
		float delay = 0.5f;
		CheckPlayableTilesAndCloseBoneyard(delay);
	}

	public void CheckPlayableTilesAndCloseBoneyard(float delay)
	{
		ActiveTilesInHand = GetPlayableTiles();

		// With nothing playable and tiles still in the boneyard, no routine starts and the
		// boneyard stays open for another draw.
		if (ActiveTilesInHand.Count > 0)
		{
			StartCoroutine(DelayedCloseBoneyardRoutine(delay));
		}
		else if (SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard.Count == 0)
		{
			StartCoroutine(DelayedCloseBoneyardAndPassTurnRoutine());
		}
	}

	public override void OnStartTurn(bool turnScoreOnPrevTurn)
	{
		if (turnScoreOnPrevTurn)
		{
			StartCoroutine(WaitForScoreAnimRoutine(DoTurn));
		}
		else
		{
			DoTurn();
		}

		base.OnStartTurn(turnScoreOnPrevTurn);
	}

	private void DoTurn()
	{
		SelectedTileInHand = null;
		ActiveTilesInHand = GetPlayableTiles();

		// When tiles are playable, no automatic step is started here.
		if (ActiveTilesInHand.Count == 0)
		{
			if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig().IsBoneyard &&
			    SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard.Count > 0)
			{
				StartCoroutine(DelayedOpenBoneyardRoutine());
			}
			else
			{
				StartCoroutine(DelayedPassTurnRoutine());
			}
		}
	}

	public override void OnFinishTurn()
	{
		SelectedTileInHand = null;
		ActiveTilesInHand = GameLogic.EmptySet;

		base.OnFinishTurn();
	}

	private IEnumerator DelayedOpenBoneyardRoutine()
	{
		yield return GamePause.Wait(GetConfig().PlayerDelayToOpenBoneyard);

		// Only the open event is sent; unlike the AI routine, this draws no tile.
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorOpenBoneyard>(i => {
			i.OnActorOpenBoneyard(this);
		});
	}

	private IEnumerator DelayedCloseBoneyardRoutine(float delay)
	{
		yield return GamePause.Wait(delay);

		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorCloseBoneyard>(i => {
			i.OnActorCloseBoneyard(this);
		});
	}

	private IEnumerator DelayedCloseBoneyardAndPassTurnRoutine()
	{
		yield return GamePause.Wait(GetConfig().PlayerDelayToCloseBoneyard);

		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorCloseBoneyard>(i => {
			i.OnActorCloseBoneyard(this);
		});

		yield return GamePause.Wait(GetConfig().PlayerDelayToPassTurn);

		PassTurn();
	}

	private IEnumerator DelayedPassTurnRoutine()
	{
		yield return GamePause.Wait(GetConfig().PlayerDelayToPassTurn);

		PassTurn();
	}

	private IEnumerator WaitForScoreAnimRoutine(System.Action onFinish)
	{
		yield return GamePause.Wait(GetConfig().PlayerDelayIfTurnScore);

		onFinish();
	}

	private GameConfig GetConfig()
	{
		return SingletonMonoBehaviour<GameData>.Instance.Config;
	}
}
