/*
 * Runs the end-of-match breakdown of remaining tiles. When a match finishes, or a game ends for
 * any reason other than reaching the goal score, two coroutines start. After
 * DelayAfterMatchFinishEvent the first shows Content, hides the HideOnShow objects and creates one
 * icon per tile still in any hand. After a further DelayToShowFinalScore the second writes the
 * final-score line. Icons go under MyTeamAnchor or OppTeamAnchor by team and are kept in
 * tileIconsInsts. On match start or load, ForceReset stops both routines, destroys the icons and
 * shows the hand objects again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiMatchFinish : MonoBehaviour, IMatchStart, IMatchLoad, IMatchFinished, IGameFinished
{
    [Header("Hands")]
    public UiMyHandTileList MyHand;
    public UiProxyHandTileList[] OtherHands;
    [Header("To Hide")]
    public GameObject[] HideOnShow;

    [Header("Local Settings")]
    public float DelayAfterMatchFinishEvent;
    public float DelayToShowFinalScore;

    public GameObject Content;
    public UiMatchFinishTileIcon Template;
    public RectTransform MyTeamAnchor;
    public RectTransform OppTeamAnchor;
    private Coroutine showTeamTilesRoutine;
    private Coroutine showTeamFinalScoreRoutine;
    [Header("Localization")]
    public Text TextFinalScore;
    public LocalizationString FinalScore;

    /// <summary>
    /// Must be above zero, since CreateTileIcon divides by it.
    /// </summary>
    public int NumberOfTilesInRow = 5;
    private List<UiMatchFinishTileIcon> tileIconsInsts = new List<UiMatchFinishTileIcon>();

    private void Awake()
    {
        Template.gameObject.SetActive(false);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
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
        ForceReset();
    }

    void IMatchLoad.OnMatchLoad()
    {
        ForceReset();
    }

    void IMatchFinished.OnMatchFinished(int betterTeam)
    {
        showTeamTilesRoutine = StartCoroutine(ShowTeamTilesRoutine());
        showTeamFinalScoreRoutine = StartCoroutine(ShowFinalScore());
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
    {
        // Skip animation in case of 'Goal Target Score Reached' situation
        if (reason != GameFinishedReason.ScoreGoalReached)
        {
            showTeamTilesRoutine = StartCoroutine(ShowTeamTilesRoutine());
            showTeamFinalScoreRoutine = StartCoroutine(ShowFinalScore());
        }
    }

    /// <summary>
    /// Shown after the delay so the hands are read as they stand once the match-end effects have
    /// had time to play.
    /// </summary>
    private IEnumerator ShowTeamTilesRoutine()
    {
        yield return GamePause.Wait(DelayAfterMatchFinishEvent);

        Content.SetActive(true);

        // HideAllHands hides the objects in HideOnShow, not the hand lists themselves, so their
        // ActualViews can still be read on the next line.
        HideAllHands();
        CreateAllTileIconsFromHands();
    }

    private IEnumerator ShowFinalScore()
    {
        // Calculate message here in case of 'Goal Target Score Reached' situation - hands are not calculated so far
        int finalScore = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamHandsValuesDiff();

        yield return GamePause.Wait(DelayAfterMatchFinishEvent + DelayToShowFinalScore);

        if (TextFinalScore != null)
        {
            TextFinalScore.text = FinalScore + ": " + finalScore;
        }
    }

    private void ForceReset()
    {
        if (showTeamTilesRoutine != null)
        {
            StopCoroutine(showTeamTilesRoutine);
        }
        if (showTeamFinalScoreRoutine != null)
        {
            StopCoroutine(showTeamFinalScoreRoutine);
        }

        Content.SetActive(false);

        if (TextFinalScore != null)
        {
            TextFinalScore.text = string.Empty;
        }

        foreach (UiMatchFinishTileIcon tileIcon in tileIconsInsts)
        {
            Destroy(tileIcon.gameObject);
        }

        tileIconsInsts.Clear();

        ShowAllHands();
    }

    private void ShowAllHands()
    {
        foreach (var h in HideOnShow)
            h.gameObject.SetActive(true);
    }

    private void HideAllHands()
    {
        foreach (var h in HideOnShow)
            h.gameObject.SetActive(false);
    }

    /// <summary>
    /// My team's index keeps counting across my hand and my partner's hand, so partners share one
    /// grid under MyTeamAnchor. A seat with no registered controller adds no icons.
    /// </summary>
    private void CreateAllTileIconsFromHands()
    {
        int myTeamIndex = 0;
        int oppTeamIndex = 0;

        {
            // Create all tiles from my hand
            foreach (UiMyHandTile h in MyHand.ActualViews)
            {
                tileIconsInsts.Add(CreateTileIcon(h.transform, h.Tile, MyTeamAnchor, myTeamIndex++));
            }

            // Opponents hands
            {
                int myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;

                foreach (UiProxyHandTileList proxyHand in OtherHands)
                {
                    ActorController playerController = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.GetBySeatType(proxyHand.SeatType);

                    if (playerController != null)
                    {
                        int team = playerController.PlayerReference.Team;

                        // Create all tiles from real domino hand
                        foreach (var h in proxyHand.ActualViews)
                        {
                            UiMatchFinishTileIcon tileIcon;
                            if (team == myTeam)
                            {
                                tileIcon = CreateTileIcon(h.transform, h.Tile, MyTeamAnchor, myTeamIndex++);
                            }
                            else
                            {
                                tileIcon = CreateTileIcon(h.transform, h.Tile, OppTeamAnchor, oppTeamIndex++);
                            }

                            tileIconsInsts.Add(tileIcon);
                        }
                    }
                }
            }
        }
    }

    private UiMatchFinishTileIcon CreateTileIcon(Transform baseTransform, DominoLogic.Tile baseTile, Transform anchor, int indexInRow)
    {
        // Spawned at the hand tile's world position, so each icon appears where its tile was and
        // then slides to its grid cell. The template is inactive, so SetActive(true) is what runs
        // the copy's Awake and sets its RectTransform before MoveTo uses it.
        GameObject go = Instantiate(Template.gameObject, baseTransform.position, Quaternion.identity, anchor);
        go.SetActive(true);

        UiMatchFinishTileIcon tileIcon = go.GetComponent<UiMatchFinishTileIcon>();
        tileIcon.SetTileIcon(baseTile);

        // Example: with 5 tiles per row, index 7 lands in row 1, column 2.
        int yIndex = indexInRow / NumberOfTilesInRow;
        int xIndex = indexInRow % NumberOfTilesInRow;

        tileIcon.MoveTo(xIndex, yIndex);

        return tileIcon;
    }
}
