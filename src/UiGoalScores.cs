/*
 * Shows the current mode's goal score, prefixed by its configured label, in a single text field.
 * It subscribes to the game events dispatcher in Awake and refreshes only when a match starts or
 * loads. It unsubscribes on destroy if the dispatcher still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGoalScores : MonoBehaviour, IMatchStart, IMatchLoad
{
    public Text Txt;

    private void Awake()
    {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        // Unity's implicit bool check is false once the dispatcher object has been destroyed, and
        // unsubscribing is skipped then.
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void IMatchLoad.OnMatchLoad()
    {
        UpdateUi();
    }

    void IMatchStart.OnMatchStart()
    {
        UpdateUi();
    }

    private void UpdateUi()
    {
        var goalScoreLabel = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig().GoalScoreLabel;
        var goalScore = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().GoalScore;
        // The label comes from the mode config and the number from the mode state; for example, a
        // label "Goal:" and a goal of 150 give "Goal: 150".
        Txt.text = string.Format("{0} {1}", goalScoreLabel, goalScore);
    }
}
