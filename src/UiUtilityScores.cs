/*
 * Shows played, won, lost and highest-score statistics for the Block, Draw and AllFives modes. The
 * texts are refilled from GameData each time the panel goes from hidden to shown. Show and Hide
 * slide the panel in or out, then defer to the base panel for pausing and escape handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiUtilityScores : UiUtilityPanel
{
	/// <summary>
	/// Serializable so the four text references can be set per mode in the inspector.
	/// </summary>
	[System.Serializable]
	public class ModeReferences
	{
		public Text Played;
		public Text Won;
		public Text Lost;
		public Text HighestScore;
	}

	public UiPanelSliding Sliding;
	[Header("References to UI by Mode")]
	public ModeReferences BlockMode;
	public ModeReferences DrawMode;
	public ModeReferences AllFivesMode;
	[Header("Formats for the fields")]
	public LocalizationString PlayedPrefix;
	public LocalizationString PlayedSuffix;
	public LocalizationString WonPrefix;
	public LocalizationString WonSuffix;
	public LocalizationString LostPrefix;
	public LocalizationString LostSuffix;
	public LocalizationString HighestScorePrefix;
	public LocalizationString HighestScoreSuffix;
	public bool ScoreInBold;
	public bool AddColumnAfterPrefix;
	public bool ShowSuffix = true;

	public override void Show()
	{
		if (!IsVisible)
		{
			// Refreshed before sliding in, so the numbers are current while the panel moves.
			UpdateUi();
			Sliding.SlideIn();
		}
		base.Show();
	}

	public override void Hide()
	{
		if (IsVisible)
		{
			Sliding.SlideOut();
		}
		base.Hide();
	}

	public override UtilityPanelType GetPanelType()
	{
		return UtilityPanelType.Scores;
	}

	private void UpdateUi()
	{
		UpdateModeUi(BlockMode, GameModeType.Block);
		UpdateModeUi(DrawMode, GameModeType.Draw);
		UpdateModeUi(AllFivesMode, GameModeType.AllFives);
	}

	private void UpdateModeUi(ModeReferences modeReferences, GameModeType modeType)
	{
		GameStateModeStatistics statistics = SingletonMonoBehaviour<GameData>.Instance.GetModeState(modeType).Statistics;
		modeReferences.Played.text = MakeScoreText(PlayedPrefix, statistics.Played, PlayedSuffix);
		modeReferences.Won.text = MakeScoreText(WonPrefix, statistics.Won, WonSuffix);
		modeReferences.Lost.text = MakeScoreText(LostPrefix, statistics.Lost, LostSuffix);
		modeReferences.HighestScore.text = MakeScoreText(HighestScorePrefix, statistics.HighestScore, HighestScoreSuffix);
	}

	private string MakeScoreText(string prefix, int score, string suffix)
	{
		// With prefix "Won", score 7, suffix "games", AddColumnAfterPrefix and ScoreInBold on and
		// ShowSuffix on, the result is "Won: <b>7</b> games"; the bold tag needs rich text enabled
		// on the Text component.
		string prefixText = (AddColumnAfterPrefix ? (prefix + ":") : prefix);
		string scoreText = (ScoreInBold ? $"<b>{score}</b>" : score.ToString());
		if (ShowSuffix)
		{
			// Parts are joined by single spaces, so an empty suffix still leaves a trailing space.
			return $"{prefixText} {scoreText} {suffix}";
		}
		return $"{prefixText} {scoreText}";
	}
}
