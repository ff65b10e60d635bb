/*
 * Drives a computer seat: at turn start it plays, opens the boneyard to draw, or passes, each
 * after a configured pause, and each drawn tile leads again to play, pass on an empty boneyard, or
 * another draw. The solver is built at Init from the current mode and saved difficulty and picks
 * the tile and connector whenever a play happens. Open and close events are emitted around
 * boneyard use.
 */
using System.Collections;
using System.Collections.Generic;

using DominoLogic;

public class AiController : ActorController
{
	private AiSolver solver;

	public override void Init(Player player, ActorSeatType seatType)
	{
		// The solver is created before base.Init, so it exists by the time any turn can start.
		var mode = SingletonMonoBehaviour<GameController>.Instance.Mode;
		var difficulty = SingletonMonoBehaviour<GameData>.Instance.State.Ai.DifficultyLevel;
		solver = new AiSolver(mode, player, difficulty);

		base.Init(player, seatType);
	}

	public override void OnStartTurn(bool turnScoreOnPrevTurn)
	{
		// After a scoring turn the move waits AiDelayIfTurnScore first. Every DoTurn branch starts
		// a coroutine that waits before acting, so the start event below still precedes the move.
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

	public override void OnTakeTileFromBoneyard(Tile tile)
	{
		base.OnTakeTileFromBoneyard(tile);

		// Empty boneyard: play if any tile fits, otherwise close it and pass. With tiles left and
		// nothing playable, the AI draws again.
		if (SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard.Count == 0)
		{
			var playableTiles = GetPlayableTiles();

			if (playableTiles.Count > 0)
			{
				StartCoroutine(CloseBoneyardAndPlayTurn());
			}
			else
			{
				StartCoroutine(CloseBoneyardAndPassRoutine());
			}
		}
		else
		{
			var playableTiles = GetPlayableTiles();

			if (playableTiles.Count > 0)
			{
				StartCoroutine(CloseBoneyardAndPlayTurn());
			}
			else
			{
				StartCoroutine(TakeFromBoneyardRoutine());
			}
		}
	}

	private void DoTurn()
	{
		List<Tile> playableTiles = GetPlayableTiles();

		if (playableTiles.Count > 0)
		{
			StartCoroutine(PlayTurnRoutine());
		}
		else if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig().IsBoneyard && SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard.Count > 0)
		{
			StartCoroutine(OpenBoneyardAndTakeTileRoutine());
		}
		else
		{
			StartCoroutine(PassTurnRoutine());
		}
	}

	private IEnumerator CloseBoneyardAndPassRoutine()
	{
		yield return GamePause.Wait(GetConfig().AiDelayToCloseBoneyard);

		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorCloseBoneyard>(i => {
			i.OnActorCloseBoneyard(this);
		});

		yield return GamePause.Wait(GetConfig().AiDelayOnDecision);

		PassTurn();
	}

	private IEnumerator CloseBoneyardAndPlayTurn()
	{
		yield return GamePause.Wait(GetConfig().AiDelayToCloseBoneyard);

		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorCloseBoneyard>(i => {
			i.OnActorCloseBoneyard(this);
		});

		yield return GamePause.Wait(GetConfig().AiDelayOnDecision);

		DecideAndPlayTurn();
	}

	private IEnumerator OpenBoneyardAndTakeTileRoutine()
	{
		yield return GamePause.Wait(GetConfig().AiDelayToOpenBoneyard);

		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorOpenBoneyard>(i => {
			i.OnActorOpenBoneyard(this);
		});

		yield return GamePause.Wait(GetConfig().AiDelayToTakeFromBoneyard);

		// Takes the tile at index 0, which needs a non-empty boneyard; DoTurn checked that before
		// the delays.
		var cacheBoneyard = SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard;
		SingletonMonoBehaviour<GameController>.Instance.Mode.TakeTileFromBoneyard(cacheBoneyard[0], false);
	}

	private IEnumerator TakeFromBoneyardRoutine()
	{
		yield return GamePause.Wait(GetConfig().AiDelayToTakeFromBoneyard);

		SingletonMonoBehaviour<GameController>.Instance.Mode.TakeTileFromBoneyard(SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard[0], false);
	}

	private IEnumerator PassTurnRoutine()
	{
		yield return GamePause.Wait(GetConfig().AiDelayOnDecision);

		PassTurn();
	}

	private IEnumerator PlayTurnRoutine()
	{
		yield return GamePause.Wait(GetConfig().AiDelayOnDecision);

		DecideAndPlayTurn();
	}

	private IEnumerator WaitForScoreAnimRoutine(System.Action onFinish)
	{
		yield return GamePause.Wait(GetConfig().AiDelayIfTurnScore);

		onFinish();
	}

	/// <summary>
	/// The decision's Tail is the connector the chosen tile is played on.
	/// </summary>
	private void DecideAndPlayTurn()
	{
		AiDecision decision = solver.Decide();
		PlayTurn(decision.Tail, decision.Tile);
	}

	private GameConfig GetConfig()
	{
		return SingletonMonoBehaviour<GameData>.Instance.Config;
	}
}
