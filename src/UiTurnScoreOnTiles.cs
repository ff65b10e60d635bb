/*
 * Under the old hint system, shows predicted all-fives scores next to each board branch end that
 * the selected hand tile could connect to. It recomputes only when the selected tile changes: it
 * hides all pooled labels, then places one label per matching branch tail, colored as scoring when
 * the prediction is a positive multiple of five. Each label sits beside the tail's tile view, at a
 * linker facing up or down, with the position converted from world space to this rect's local
 * space. When the new hint system is on, the labels are hidden every frame.
 */
using DominoLogic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiTurnScoreOnTiles : MonoBehaviour
{
    public UiSimplePool SimplePool;
    public Color ScoreableColor;
    public Color NonScoreableColor;
    public float DistanceFromLinkerUi;

    /// <summary>
    /// The last tile shown; comparing against it limits redraws to selection changes.
    /// </summary>
    private Tile prevSelectedTile;
    private Camera cam;
    private RectTransform rectTransform;
    private bool isNewHintSystem;

    private void Awake()
    {
        cam = Camera.main;
        rectTransform = transform as RectTransform;
    }

    private void Start()
    {
        isNewHintSystem = SingletonMonoBehaviour<GameData>.Instance.Config.GetPlatformConfig().IsNewHintSystem;
    }

    private void Update()
    {
        if (!isNewHintSystem)
        {
            var selectedTile = GetSelectedTile();
            // The selected tile becomes null outside the player's turn, which clears the labels.
            if (selectedTile != prevSelectedTile)
            {
                prevSelectedTile = selectedTile;
                UpdateUi(selectedTile);
            }
        }
        else
        {
            HideAllScoreLabels();
        }
    }

    private void UpdateUi(Tile selectedTile)
    {
        HideAllScoreLabels();
        if (selectedTile != null)
        {
            // Predictions exist only in the all-fives mode; in any other mode, the labels stay
            // hidden.
            if (SingletonMonoBehaviour<GameController>.Instance.Mode is GameModeAllFives mode)
            {
                foreach (var branch in mode.Board.Branches)
                {
                    // Only tails whose open value matches one of the tile's connector values get a
                    // label.
                    if (selectedTile.HasConnectorWithValue(branch.Tail.Value))
                    {
                        var score = mode.PredictScoreIfPutTile(branch.Tail, selectedTile);
                        PutScoreLabel(branch.Tail, score);
                    }
                }
            }
        }
    }

    private void HideAllScoreLabels()
    {
        SimplePool.ReturnToPoolAll();
    }

    private void PutScoreLabel(TileConnector tileConnector, int score)
    {
        var tileView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tileConnector.Parent);
        var linker = GetCorrectTileLinker(tileView, tileConnector.ConnectorIndex);
        var position = linker.transform.position;
        var screenPoint = RectTransformUtility.WorldToScreenPoint(cam, position);
        var direction = (Vector2)linker.transform.up;

        Vector2 localPoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, cam, out localPoint))
        {
            // Pooled instances are parented to this transform, so a local point in this rect's
            // space positions them directly.
            var instance = SimplePool.GetInstance(transform);
            var txt = instance.GetComponent<TextMeshProUGUI>();
            txt.text = score.ToString();
            // For example, 10 and 15 use ScoreableColor, while 0 and 12 use NonScoreableColor.
            if (score % 5 == 0 && score > 0)
            {
                txt.color = ScoreableColor;
            }
            else
            {
                txt.color = NonScoreableColor;
            }
            
            txt.gameObject.SetActive(true);
            // The label is offset along the linker's up vector; an up vector of (0,1) with a
            // distance of 40 places it 40 units above the linker.
            txt.transform.localPosition = localPoint + (direction.normalized * DistanceFromLinkerUi);
        }
    }

    private TileViewLinker GetCorrectTileLinker(TileView tileView, int connectorIndex)
    {
        // Tiles at or below world y 0 prefer the downward linker and others the upward one. If a
        // linker already connects in that direction, the opposite one is used.
        var direction = tileView.transform.position.y <= 0f ? Vector3.down : Vector3.up;
        if (IsDirectionConnected(tileView, direction))
        {
            direction = -direction;
            return tileView.GetLinkerForDirection(connectorIndex, direction);
        }
        return tileView.GetLinkerForDirection(connectorIndex, direction);
    }

    private bool IsDirectionConnected(TileView tileView, Vector3 direction)
    {
        var allLinkers = tileView.GetAllLinkers();
        foreach (var linker in allLinkers)
        {
            // A linker counts only when it has a connection and its up vector matches the given
            // direction.
            if (linker.ConnectedTo != null && Vector3Helper.CompareDirection(linker.transform.up, direction))
            {
                return true;
            }
        }
        
        return false;
    }
    
    private Tile GetSelectedTile()
    {
        var actor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (actor != null && actor.IsMyTurn())
        {
            return actor.SelectedTileInHand;
        }

        return null;
    }
}
