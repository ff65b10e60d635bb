/*
 * Owns a fixed pool of scene markers that show where a tile may go and turns pointer input on them
 * into moves. TableLayout hides every marker and then calls ShowPlaceholder per free tail.
 * ShowPlaceholder takes the first inactive marker, positions it through GetPlaceholderOrientation
 * and recomputes TakenArea. A drop or click picks the nearest active marker whose square hit box
 * holds the pointer. A hit plays the tile on that marker's tail; a miss makes every shown marker
 * play a notice animation.
 */
using System.Linq;
using DominoLogic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TablePlaceholders : SingletonMonoBehaviour<TablePlaceholders>
{
    /// <summary>
    /// Ссылка на список костяшек на руке - необходимо чтобы выложить плейсхолдер из текущей позиции этой костяшки
    /// </summary>
    public UiMyHandTileList MyTileList;

    /// <summary>
    /// Маркер плейсхолдера. Объект необходимый для установки в позицию цепочки и press выложить костяшку (положить плейсхолдер)
    /// </summary>
    /// <remarks>
    /// Должны быть заранее установлены в сцене. Объекты - дети объекта <see cref="TablePlaceholders"/>
    /// </remarks>
    public TablePlaceholderMarker[] Markers;

    /// <summary>
    /// Marker footprint in world units: y runs along the marker's up, x across it. Doubles are
    /// turned so that x lies along the chain.
    /// </summary>
    public Vector2 MarkerSize;

    private Camera cam;

    /// <summary>
    /// Зона занимаемая всеми активными в данный момент маркерами-плейсхолдерами
    /// </summary>
    public Rect TakenArea { get; private set; }

    /// <summary>
    /// Marker Hit Size depends on orthographic size of camera. This is a scale factor.
    /// </summary>
    [Tooltip("Marker Hit Size depends on orthographic size of camera. This is a scale factor.")]
    public float MarkerHitBoxSizeFactor = 0.66f;

    /// <summary>
    /// Размер хит-бокса плейсхолдера: ортографический размер камеры, умноженный на <see cref="MarkerHitBoxSizeFactor"/>.
    /// </summary>
    public float MarkerHitBoxSize
    {
        get
        {
            if (cam == null) cam = Camera.main;
            // Example: an orthographic size of 6 and a factor of 0.66 give a 3.96-unit square, so
            // the pointer must be within 1.98 units of a marker on both axes.
            return cam.orthographicSize * MarkerHitBoxSizeFactor;
        }
    }

    public void MaybeDropTile(PointerEventData eventData)
    {
        var player = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (player == null || !player.IsMyTurn()) return;

        // A drop plays the dragged tile itself, not SelectedTileInHand, and the view starts its
        // move from the drop point.
        var dropped = eventData.pointerDrag.GetComponent<UiMyHandTile>();
        if (dropped == null) return;

        TablePlaceholderMarker marker = GetClosestMarker(Camera.main.ScreenToWorldPoint(eventData.position));
        if (marker != null)
        {
            PlayTile(player, dropped.Tile, marker.Tail, eventData.position);
        }
        else
        {
            ClickOnEmptyArea();
        }
    }

    /// <summary>
    /// Необходимо разместить новую костяшку.
    /// </summary>
    public void MaybeClickToPlayTile(PointerEventData eventData)
    {
        var player = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (player == null || !player.IsMyTurn()) return;
        
        Tile selected = player.SelectedTileInHand;
        if (selected == null) return;

        TablePlaceholderMarker marker = GetClosestMarker(Camera.main.ScreenToWorldPoint(eventData.position));
        if (marker != null)
        {
            // For a click the view starts from the tile's slot in the hand rather than from the
            // click point.
            PlayTile(player, selected, marker.Tail, MyTileList.GetScreenPositionFor(selected));
        }
        else
        {
            ClickOnEmptyArea();
        }
    }

    private void ClickOnEmptyArea()
    {
        foreach (TablePlaceholderMarker marker in Markers)
        {
            if (marker.gameObject.activeSelf)
            {
                marker.PlayNoticeAnimation();
            }
        }
    }

    private void PlayTile(PlayerController player, Tile tile, TileConnector tail, Vector2 moveStart)
    {
        TileView view = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tile);
        view.TeleportToScreenPosition(moveStart);
        SingletonMonoBehaviour<TileViewRegistry>.Instance.PutOnTop(view);

        // A marker shown for an empty table was given a null tail, which is passed on to PlayTurn
        // as is.
        player.PlayTurn(tail, tile);
    }

    protected override void OnAwake()
    {
        // Markers start hidden, so none can be hit before the first layout build.
        HidePlaceholders();
        base.OnAwake();
    }

    public Rect GetPlaceholderRect(Tile tile, TileViewLinker tailLinker)
    {
        GetPlaceholderOrientation(tile, tailLinker, out Vector3 pos, out Vector3 up);
        
        Vector3 right = Vector3.Cross(up, Vector3.forward);

        Vector2 halfMarkerSize = MarkerSize / 2;

        // Expands a zero-size rect at the centre by the four edge midpoints along up and right,
        // giving axis-aligned bounds for a turned marker. Example: MarkerSize (1, 2) with up =
        // right yields a rect 2 wide and 1 high.
        return new Rect(pos.x, pos.y, 0, 0)
            .Expand(pos + up * halfMarkerSize.y)
            .Expand(pos - up * halfMarkerSize.y)
            .Expand(pos + right * halfMarkerSize.x)
            .Expand(pos - right * halfMarkerSize.x);
    }

    public void ShowPlaceholder(Tile tile, TileConnector tail, TileViewLinker tailLinker)
    {
        // When every marker is already active, the request is dropped, so the Markers array length
        // caps how many placeholders appear.
        TablePlaceholderMarker marker = Markers.FirstOrDefault((i) => !i.gameObject.activeSelf);
        if (marker == null) return;

        GetPlaceholderOrientation(tile, tailLinker, out Vector3 pos, out Vector3 up);
        marker.Show(tail, tile, pos, up);

        UpdateTakenAreaForAllActive();
    }

    public void HidePlaceholders()
    {
        TakenArea = Rect.zero;
        foreach (TablePlaceholderMarker marker in Markers)
        {
            marker.Hide();
        }
    }

    private void UpdateTakenAreaForAllActive()
    {
        TakenArea = Rect.zero;
        foreach (TablePlaceholderMarker marker in Markers)
        {
            if (marker.gameObject.activeSelf)
            {
                // Each active marker adds a square of side MarkerSize.y around its position,
                // whatever its orientation.
                TakenArea = TakenArea.Expand(marker.transform.position, new Vector2(MarkerSize.y, MarkerSize.y));
            }
        }
    }

    private TablePlaceholderMarker GetClosestMarker(Vector3 worldPoint)
    {
        worldPoint.z = 0;
        TablePlaceholderMarker res = null;
        float minDist = 0;
        foreach (TablePlaceholderMarker marker in Markers)
        {
            // Only markers whose hit box holds the point compete. Among overlapping boxes the
            // nearest centre wins, and minDist is read only after res is set.
            if (marker.gameObject.activeSelf && ContainsPoint(marker, worldPoint))
            {
                Vector3 pos = new Vector3(marker.transform.position.x, marker.transform.position.y, 0);
                float dist = (pos - worldPoint).magnitude;
                if (res == null || dist < minDist)
                {
                    res = marker;
                    minDist = dist;
                }
            }
        }
        return res;
    }

    private bool ContainsPoint(TablePlaceholderMarker marker, Vector3 worldPoint)
    {
        Vector3 diff = worldPoint - marker.transform.position;
        return Mathf.Abs(diff.x) <= MarkerHitBoxSize/2 && Mathf.Abs(diff.y) <= MarkerHitBoxSize/2;
    }
    
    private void GetPlaceholderOrientation(Tile tile, TileViewLinker tailLinker, out Vector3 pos, out Vector3 up)
    {
        if (tile.IsDouble)
        {
            // Without a linker the table is empty: a double stands upright at the origin, while
            // other tiles lie along x (up = right).
            if (tailLinker == null)
            {
                pos = Vector3.zero;
                up = Vector3.up;
            }
            else
            {
                // Doubles are pushed out by half of MarkerSize.x and turned across the linker.
                // Other tiles are pushed out by half of MarkerSize.y and face back toward it.
                pos = tailLinker.transform.position + tailLinker.transform.up * MarkerSize.x/2;
                up = Vector3.Cross(tailLinker.transform.up, Vector3.forward);
            }
        }
        else if (tailLinker == null)
        {
            pos = Vector3.zero;
            up = Vector3.right;
        }
        else
        {
            pos = tailLinker.transform.position + tailLinker.transform.up * MarkerSize.y/2;
            up = -tailLinker.transform.up;
        }
    }
}
