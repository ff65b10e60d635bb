/*
 * Abstract AI strategy bound to one game mode and player; Decide delegates to the subclass's
 * DecideInternal to choose a move.
 */
using DominoLogic;

public abstract class AiBase
{
	public AiBase(GameMode mode, Player player)
	{
		Mode = mode;
		Player = player;
	}

	protected GameMode Mode { get; private set; }
	
	protected Player Player { get; private set; }

	public AiDecision Decide()
	{
		return DecideInternal();
	}

	protected abstract AiDecision DecideInternal();
}
