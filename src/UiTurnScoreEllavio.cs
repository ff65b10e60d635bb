/*
 * Shows each team's turn score on that team's own pop-up: it scales in from zero, stays, scales
 * out and deactivates, and then the team's HUD score label pulses once. Running routines are not
 * stopped, so scores for both teams can animate at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;

public class UiTurnScoreEllavio : MonoBehaviour, ITurnScore
{
	public GameObject MyTeamScoreParent;
	public GameObject OppTeamScoreParent;
	public Text MyTeamScoreLabel;
	public Text OppTeamScoreLabel;

    [Header("Score labels on HUD")]
	public RectTransform MyTeamHudScore;
	public RectTransform OppTeamHudScore;

    [Header("Animation Settings")]
    public float DelayOnAnimationStart;

	public float AppearTime      = 0.5f;
	public float DelayOnScreen   = 1;
	public float DisappearTime   = 0.5f;
    public float HudScoreMaxScale = 1.5f;
    public float HudScoreScaleTime = 0.5f;
    
    void Awake()
	{
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
		
        MyTeamScoreParent.SetActive(false);
		OppTeamScoreParent.SetActive(false);
	}

    void OnDestroy()
    {
		if(SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
    }

    void ITurnScore.OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score)
    {
        // Each score picks the local team's or the opponent's pop-up and HUD label by team number.
        int myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;

		if(team == myTeam)
		{
			MyTeamScoreLabel.text = "+" + score;
			StartCoroutine(AnimationRoutine(MyTeamScoreParent, MyTeamHudScore));
		}
		else
		{
			OppTeamScoreLabel.text = "+" + score;
			StartCoroutine(AnimationRoutine(OppTeamScoreParent, OppTeamHudScore));
		}
    }

	private IEnumerator AnimationRoutine(GameObject scoreParent, RectTransform destHudLabel)
	{
        yield return new WaitForSeconds(DelayOnAnimationStart);
        
		scoreParent.SetActive(true);
        // Scale is reset to zero so each run grows from nothing.
        scoreParent.transform.localScale = Vector3.zero;
		
		LeanTween.scale(scoreParent, Vector3.one, AppearTime).setEaseOutBack();
		
		// With the defaults the pop-up is fully grown after 0.5 seconds and starts shrinking 1
		// second later.
		yield return new WaitForSeconds(AppearTime + DelayOnScreen);
		
		LeanTween.scale(scoreParent, Vector3.zero, DisappearTime);
		
		yield return new WaitForSeconds(DisappearTime);
		
		scoreParent.gameObject.SetActive(false);
		
        // One ping-pong loop grows the HUD label to HudScoreMaxScale and back.
        LeanTween.scale(destHudLabel, Vector3.one * HudScoreMaxScale, HudScoreScaleTime).setLoopPingPong(1);
	}
}
