/*
 * Shows the local player's team score and the opposing team's score. The labels refresh
 * immediately on match start or load, and after a configurable delay when a turn scores. The test
 * button works only on testing devices and sets both teams to five below the goal score. While no
 * local player is registered, the labels stay unchanged.
 */
using System.Collections.Generic;
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;

public class UiHudScores : MonoBehaviour, ITurnScore, IMatchStart, IMatchLoad
{
    public Text MyTeamScore;
    public Button MyTeamScoreTestButton;
    public Text OppTeamScore;
    /// <summary>
    /// Seconds between a turn-score event and the labels showing the new totals.
    /// </summary>
    public float UpdateDelayAfterTurnScore = 1f;

    private void Awake()
    {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
        if (MyTeamScoreTestButton)
        {
            MyTeamScoreTestButton.onClick.AddListener(OnScoreTestButton);
        }
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void IMatchStart.OnMatchStart()
    {
        UpdateUi(GetMyTeamScore(), GetOppTeamScore());
    }

    void IMatchLoad.OnMatchLoad()
    {
        UpdateUi(GetMyTeamScore(), GetOppTeamScore());
    }

    void ITurnScore.OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score)
    {
        // The event arguments are ignored and the totals are re-read from the mode. Each event
        // starts its own routine, so several quick events queue several delayed updates.
        StartCoroutine(DelayedUpdateUiRoutine(UpdateDelayAfterTurnScore));
    }

    private System.Collections.IEnumerator DelayedUpdateUiRoutine(float delay)
    {
        // Scores are captured before the wait, so the labels show the totals as they were when the
        // event fired, not when the delay ends.
        var myTeamScore = GetMyTeamScore();
        var oppTeamScore = GetOppTeamScore();
        
        yield return new WaitForSeconds(delay);

        UpdateUi(myTeamScore, oppTeamScore);
    }

    private void OnScoreTestButton()
    {
        if (SingletonMonoBehaviour<Settings>.Instance.IsTestingDevice)
        {
            var mode = SingletonMonoBehaviour<GameController>.Instance.Mode;
            // For example, with a goal of 150, both teams are set to 145, and the labels update
            // without any delay.
            mode.TeamScore[Team.Team0] = mode.GoalScores - 5;
            mode.TeamScore[Team.Team1] = mode.GoalScores - 5;
            UpdateUi(GetMyTeamScore(), GetOppTeamScore());    
        }
    }
    
    private void UpdateUi(int myTeamScore, int oppTeamScore)
    {
        var myPlayer = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (myPlayer)
        {
            MyTeamScore.text = myTeamScore.ToString();
            OppTeamScore.text = oppTeamScore.ToString();
        }
    }

    private int GetMyTeamScore()
    {
        // Without a local player there is no team; UpdateUi then leaves the labels unchanged.
        if (!SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer) return 0;
        var myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;
        return SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(myTeam);
    }
    
    private int GetOppTeamScore()
    {
        if (!SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer) return 0;
        var oppTeam = Team.GetOpponent(SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team);
        return SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(oppTeam);
    }
}
