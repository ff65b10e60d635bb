/*
 * Marks a spot on the table where a domino tile could be placed. Show activates, positions and
 * orients the marker, predicts a score when the current mode is the all-fives mode, and refreshes
 * the score label. Update re-checks the label every frame, so changing the hint setting takes
 * effect while the marker is shown.
 */
using UnityEngine;

public class TablePlaceholderMarker : MonoBehaviour
{
    public Color ScoreableLabelColor;
    public Color NotScoreableLableColor;
    public TextMesh ScoreLabel;

#pragma warning disable 0414
    [Header("Notice Animation")]
    public Vector3 AnimScale;
    public float AnimTime;
    public int AnimLoopsNumber = 2;
#pragma warning restore 0414

    public DominoLogic.TileConnector Tail { get; private set; }
    public DominoLogic.Tile Tile { get; private set; }
    public int? HintScore { get; private set; }

    public void Show(DominoLogic.TileConnector tail, DominoLogic.Tile tile, Vector3 position, Vector3 up)
    {
        gameObject.SetActive(true);

        Tail = tail;
        Tile = tile;
        transform.position = position;
        transform.up = up;

        CalcHintScore();
        UpdateScoreLabelVisibility();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void PlayNoticeAnimation()
    {
        // Skip when a tween is already running, so repeated calls do not stack; the scale is reset
        // first so each pulse starts from normal size.
        if (!LeanTween.isTweening(gameObject))
        {
            transform.localScale = Vector3.one;
            LeanTween.scale(gameObject, AnimScale, AnimTime).setLoopPingPong(AnimLoopsNumber);
        }
    }

    void Update()
    {
        UpdateScoreLabelVisibility();
    }

    private void UpdateScoreLabelVisibility()
    {
        if (HintScore.HasValue && Settings.Instance.ShowScoringHints)
        {
            ScoreLabel.gameObject.SetActive(true);

            ScoreLabel.text = HintScore.Value.ToString();
            // Keeps the label upright in world space even though Show rotates the marker.
            ScoreLabel.transform.up = Vector3.up;

            // Only positive multiples of five get the scoreable color: 10 does, 0 and 7 do not.
            if (HintScore.Value % 5 == 0 && HintScore.Value > 0)
                ScoreLabel.color = ScoreableLabelColor;
            else
                ScoreLabel.color = NotScoreableLableColor;
        }
        else
        {
            ScoreLabel.gameObject.SetActive(false);
        }
    }

    private void CalcHintScore()
    {
        if (GameController.Instance.Mode is DominoLogic.GameModeAllFives)
        {
            HintScore = ((DominoLogic.GameModeAllFives)GameController.Instance.Mode).
                PredictScoreIfPutTile(Tail, Tile);
        }
        else
        {
            // A null score makes the label hide in every other mode.
            HintScore = null;
        }
    }
}
