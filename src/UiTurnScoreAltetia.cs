/*
 * Shows a team's turn score as a pop-up that grows in, waits, then flies to that team's HUD score
 * while shrinking, after which the HUD label pulses once.
 */
using System.Collections;
using System.Collections.Generic;
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shared pop-up for both teams; a new score while a routine is still running stops it and
/// its tweens, then overwrites the label and restarts on the same object.
/// </summary>
public class UiTurnScoreAltetia : MonoBehaviour, ITurnScore
{
    public RectTransform ScoreParent;
    public Text ScoreLabel;

    [Header("Score labels on HUD")]
    public RectTransform MyTeamHudScore;
    public RectTransform OppTeamHudScore;

    [Header("Animation Settings")]
    public float DelayOnAnimationStart;

    private Vector2 defaultPosition;
    public float InitialScale = 0.2f;
    public float AppearTime = 0.5f;
    public float DelayOnScreen = 1;
    public float MoveToHudScore = 0.5f;
    public float EndingScale = 0.1f;
    public float HudScoreMaxScale = 1.6f;
    public float HudScoreScaleTime = 0.5f;
    
    void Awake()
	{
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);

        // The starting position is saved before hiding, and each run restores it after the fly-out
        // has moved the pop-up.
        defaultPosition = ScoreParent.anchoredPosition;
        ScoreParent.gameObject.SetActive(false);
	}

    void OnDestroy()
    {
		if(SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
    }

    void ITurnScore.OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score)
    {
        StopAllCoroutines();
        LeanTween.cancel(ScoreParent.gameObject);
        ScoreLabel.text = "+" + score;
        // The HUD target is chosen by comparing the scoring team with the local player's team.
        int myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;

        if(team == myTeam)
            StartCoroutine(AnimationRoutine(MyTeamHudScore));
        else
            StartCoroutine(AnimationRoutine(OppTeamHudScore));
    }

    private IEnumerator AnimationRoutine(RectTransform destHudLabel)
    {
        yield return new WaitForSeconds(DelayOnAnimationStart);
        
        ScoreParent.gameObject.SetActive(true);
        ScoreParent.anchoredPosition = defaultPosition;
        ScoreParent.localScale = Vector3.one * InitialScale;
        LeanTween.scale(ScoreParent, Vector3.one, AppearTime).setEase(LeanTweenType.easeOutElastic);

        // With the default values the pop-up is on screen for 1.5 seconds after
        // DelayOnAnimationStart, then flies for 0.5 seconds.
        yield return new WaitForSeconds(AppearTime + DelayOnScreen);

        // Moves to the HUD label's world position, not an anchored one.
        LeanTween.move(ScoreParent.gameObject, destHudLabel.position, MoveToHudScore);
		LeanTween.scale(ScoreParent, Vector3.one * EndingScale, MoveToHudScore);
		
        yield return new WaitForSeconds(MoveToHudScore);

        ScoreParent.anchoredPosition = defaultPosition;
        ScoreParent.gameObject.SetActive(false);

        // One ping-pong loop grows the label to HudScoreMaxScale and back; this tween is on the
        // label, so the cancel in OnTurnScore does not stop it.
        LeanTween.scale(destHudLabel, Vector3.one * HudScoreMaxScale, HudScoreScaleTime).setLoopPingPong(1);
    }
}
