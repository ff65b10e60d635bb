/*
 * Pops up the hand-value difference after a match, or after a game that did not end by reaching
 * the goal score. The coroutine writes TextPrefix plus the difference at once, waits
 * DelayAfterMatchFinishEvent, then activates Content and scales it from zero to one with
 * TweenType. Match start or match load stops that coroutine and hides Content. Ticking DebugTest
 * in the inspector replays the scale-in once without changing the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiMatchFinishScoreEllavio : MonoBehaviour, IMatchStart, IMatchLoad, IMatchFinished, IGameFinished
{
    public GameObject Content;
    public Text ContentText;

    public LocalizationString TextPrefix;

    public bool DebugTest;

    public float DelayAfterMatchFinishEvent = 1f;
    public float ScaleTime = 0.5f;
    public LeanTweenType TweenType = LeanTweenType.easeOutQuad;
    private Coroutine animationRoutine;

    private void Awake()
    {
        Content.SetActive(false);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    private void Update()
    {
        if (DebugTest)
        {
            // Cleared first so the tween starts only once per tick of the box.
            DebugTest = false;
            Content.SetActive(true);
            Content.transform.localScale = Vector3.zero;
            LeanTween.scale(Content, Vector3.one, ScaleTime).setEase(TweenType);
        }
    }

    void IMatchStart.OnMatchStart()
    {
        if (animationRoutine != null)
        {
            StopCoroutine(animationRoutine);
        }
        Content.SetActive(false);
    }

    void IMatchLoad.OnMatchLoad()
    {
        if (animationRoutine != null)
        {
            StopCoroutine(animationRoutine);
        }
        Content.SetActive(false);
    }

    void IMatchFinished.OnMatchFinished(int betterTeam)
    {
        animationRoutine = StartCoroutine(AnimtionRoutine());
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
    {
        // Skip animation in case of 'Goal Target Score Reached' situation
        if (reason != GameFinishedReason.ScoreGoalReached)
        {
            animationRoutine = StartCoroutine(AnimtionRoutine());
        }
    }

    private IEnumerator AnimtionRoutine()
    {
        // Runs before the first yield, so the score is read in the same call that started the
        // coroutine, not after the delay.
        ContentText.text = TextPrefix + GetFinalScore().ToString();

        yield return GamePause.Wait(DelayAfterMatchFinishEvent);

        Content.SetActive(true);

        Content.transform.localScale = Vector3.zero;
        LeanTween.scale(Content, Vector3.one, ScaleTime).setEase(TweenType);
    }

    private int GetFinalScore()
    {
        return SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamHandsValuesDiff();
    }
}
