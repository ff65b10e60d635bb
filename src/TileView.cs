/*
 * Visual side of one domino tile: it binds to a DominoLogic Tile, shows its two face values and
 * owns eight linker points that other tiles snap to. Each linker carries a connector index,
 * recomputed from whether the tile is a spinner, a double or neither. LinkToTile joins two linkers
 * as a pair before TileViewMotion animates the snap. Highlighting, score animation and stack depth
 * are handed to child components.
 */
using DominoLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileView : MonoBehaviour
{
    [Header("Highlighting")]
    public TileViewHighlighting Highlighting;

    [Header("Motion")]
    public TileViewMotion Motion;

    [Header("Animation")]
    public TileViewScoreAnim ScoreAnim;
    
    [Header("Faces")]
    public List<FaceView> Faceses = new List<FaceView>();
    
    [Header("Linkers")]
    public TileViewLinker LinkerFace0Top;
    public TileViewLinker LinkerFace0Left;
    public TileViewLinker LinkerFace0Right;
    public TileViewLinker LinkerFace1Top;
    public TileViewLinker LinkerFace1Left;
    public TileViewLinker LinkerFace1Right;
    public TileViewLinker LinkerMiddleLeft;
    public TileViewLinker LinkerMiddleRight;

    private List<TileViewLinker> linkers = new List<TileViewLinker>();

    public Tile TileReference
    {
        get;
        private set;
    }

    public bool IsDouble
    {
        get
        {
            return TileReference.IsDouble;
        }
    }

    public bool IsSpinner
    {
        get
        {
            return TileReference.IsSpinner;
        }
    }
    
    void Awake()
    {
        // Each linker's Parent is set to this view here; LinkToTile relies on Parent to reject
        // linkers that belong to the wrong tile.
        linkers = new List<TileViewLinker>() { LinkerFace0Top, LinkerFace0Left, LinkerFace0Right, LinkerFace1Top, LinkerFace1Left, LinkerFace1Right, LinkerMiddleLeft, LinkerMiddleRight };
        foreach (TileViewLinker linker in linkers)
        {
            linker.Parent = this;
        }
    }

    public void Init(Tile tile, GameObject animatorPrefab)
    {
        // The registry reuses pooled views through ChangeTile rather than Init, so a reused view
        // keeps the animator it got at creation.
        ScoreAnim.AddAnimator(animatorPrefab);
        ChangeTile(tile);
    }

    public void ChangeTile(Tile tile)
    {
        TileReference = tile;
        // Face 0 shows the Left connector value and face 1 the Right one. A tile 6-3 gives faces 6
        // and 3 and the object name Tile [6-3].
        SetValues(tile.GetConnector(TileConnectorType.Left).Value, tile.GetConnector(TileConnectorType.Right).Value);
        Highlighting.SetTile(tile);
    }

    public void SetValues(int face0, int face1)
    {
        Faceses[0].SetValue(face0);
        Faceses[1].SetValue(face1);
        // Linkers are recomputed because the new tile may differ in being a double or a spinner.
        UpdateLinkers();
        UpdateGameObjectName();
    }

    /// <summary>
    /// Only recomputes linker indices. IsSpinner is read from TileReference, so the logic tile must
    /// already report itself as a spinner.
    /// </summary>
    public void MakeSpinner()
    {
        UpdateLinkers();
    }

    public TileViewLinker GetLinkerForDirection(int connectorIndex, Vector3 direction)
    {
        // The first choice is a linker bound to this connector whose up vector matches the
        // direction.
        List<TileViewLinker> linkersForConnector = linkers.FindAll(i => i.ConnectorIndex == connectorIndex && Vector3Helper.CompareDirection(i.transform.up, direction));
        // Doubles fall back to any linker facing that way, whatever its connector index, since
        // several of a double's linkers hold -1.
        if (linkersForConnector.Count == 0 && TileReference.IsDouble)
        {
            linkersForConnector = linkers.FindAll(i => Vector3Helper.CompareDirection(i.transform.up, direction));
        }

        if (linkersForConnector.Count == 0)
        {
            throw new Exception($"Linker wasn't found: {TileReference} ConnIndex: {connectorIndex} Dir: {direction}");
        }
        // When several linkers match, the first in linker-list order wins.
        return linkersForConnector[0];
    }
    
    public List<TileViewLinker> GetAllLinkers()
    {
        return linkers;
    }

    public TileViewLinker GetTopLinker(int connectorIndex)
    {
        // For a double, the middle linkers serve Left and Right and the face top linkers serve Top
        // and Bottom; an unknown index falls back to LinkerMiddleLeft. A non-double falls back to
        // LinkerFace0Top.
        if (IsDouble == true)
        {
            switch (connectorIndex)
            {
                case TileConnectorType.Left: return LinkerMiddleLeft;
                case TileConnectorType.Right: return LinkerMiddleRight;
                case TileConnectorType.Top: return LinkerFace0Top;
                case TileConnectorType.Bottom: return LinkerFace1Top;
                default: return LinkerMiddleLeft;
            }
        }
        else
        {
            switch (connectorIndex)
            {
                case TileConnectorType.Left: return LinkerFace0Top;
                case TileConnectorType.Right: return LinkerFace1Top;
                default: return LinkerFace0Top;
            }
        }
    }
    
    public void TeleportToWorldPosition(Vector3 worldPosition)
    {
        // Z is zeroed, so a teleport discards any stack depth set by PutOnStackPosition.
        worldPosition.z = 0;
        transform.position = worldPosition;
    }

    public void TeleportToScreenPosition(Vector2 screenPosition)
    {
        // The Vector2 converts to a Vector3 with z 0, and TeleportToWorldPosition then clears the
        // resulting z.
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        TeleportToWorldPosition(worldPosition);
    }

    public void MoveOnDefaultPosition()
    {
        // Doubles stand upright at 0 degrees; other tiles lie rotated 90 degrees.
        if (IsDouble)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }

        // A tile with any connected connector takes the centring move, and an unconnected tile
        // uses the first-tile move with its overshoot ease. Both move the tile to the world
        // origin.
        if (TileReference.Connectors.Any(i => i.Connected != null))
        {
            Motion.CentricMove();
        }
        else
        {
            Motion.FirstTileMove();
        }
    }
    
    public void UnlinkAll()
    {
        // Each link is cleared on both ends, so no linker on another tile keeps pointing back
        // here.
        foreach (TileViewLinker linker in linkers)
        {
            if (linker.ConnectedTo != null)
            {
                var linkedTo = linker.ConnectedTo;
                linkedTo.ConnectedTo = null;
                linker.ConnectedTo = null;
            }
        }
    }

    public void LinkToTile(TileViewLinker myLinker, TileViewLinker otherLinker)
    {
        // These checks reject linking to the same tile or reusing a linker that is already taken,
        // which keeps links symmetric.
        if (myLinker.Parent != this)
        {
            throw new ArgumentException("Parent of myLinker object should be this TileView");
        }
        if (otherLinker.Parent == this)
        {
            throw new ArgumentException("Parent of otherLinker object shouldn't be this TileView");
        }

        if (myLinker.ConnectedTo != null)
        {
            throw new ArgumentException("myLinker shouldn't be already linked to another linker");
        }

        if (otherLinker.ConnectedTo != null)
        {
            throw new ArgumentException("otherLinker shouldn't be already linked to another linker");
        }

        myLinker.ConnectedTo = otherLinker;
        otherLinker.ConnectedTo = myLinker;
        // Link state is set before the motion, and the motion moves this tile, not the other one.
        Motion.Link(myLinker, otherLinker);
    }
    
    public Rect TileRect
    {
        get
        {
            // Starts as a tiny rect at the tile centre and grows through Expand to take in each
            // linker's world position, giving the tile's footprint.
            var rect = new Rect(transform.position.x, transform.position.y, 0.01f, 0.01f);
            foreach (var linker in linkers)
            {
                rect = rect.Expand(linker.transform.position);
            }
            return rect;
        }
    }

    public void OnScoring(bool isMyTeam)
    {
        ScoreAnim.PlayScoring(isMyTeam);
    }

    public void PutOnStackPosition(float stackPosition)
    {
        // The stack position goes into negative z; x and y are kept.
        transform.position = new Vector3(transform.position.x, transform.position.y, -stackPosition);
    }
    
    private void UpdateLinkers()
    {
        // Index -1 marks a linker with no connector. A spinner uses the middle linkers for
        // connectors 0 and 1 and the face top linkers for 2 and 3. A plain double uses only the
        // middle pair. A normal tile gives all three face 0 linkers index 0 and all three face 1
        // linkers index 1. Spinner is tested first, so a tile that reports both gets the
        // four-connector layout.
        if (IsSpinner)
        {
            LinkerFace0Top.ConnectorIndex = 2;
            LinkerFace0Left.ConnectorIndex = -1;
            LinkerFace0Right.ConnectorIndex = -1;

            LinkerFace1Top.ConnectorIndex = 3;
            LinkerFace1Left.ConnectorIndex = -1;
            LinkerFace1Right.ConnectorIndex = -1;

            LinkerMiddleLeft.ConnectorIndex = 0;
            LinkerMiddleRight.ConnectorIndex = 1;
        }
        else if (IsDouble)
        {
            LinkerFace0Top.ConnectorIndex = -1;
            LinkerFace0Left.ConnectorIndex = -1;
            LinkerFace0Right.ConnectorIndex = -1;

            LinkerFace1Top.ConnectorIndex = -1;
            LinkerFace1Left.ConnectorIndex = -1;
            LinkerFace1Right.ConnectorIndex = -1;

            LinkerMiddleLeft.ConnectorIndex = 0;
            LinkerMiddleRight.ConnectorIndex = 1;
        }
        else
        {
            LinkerFace0Top.ConnectorIndex = 0;
            LinkerFace0Left.ConnectorIndex = 0;
            LinkerFace0Right.ConnectorIndex = 0;

            LinkerFace1Top.ConnectorIndex = 1;
            LinkerFace1Left.ConnectorIndex = 1;
            LinkerFace1Right.ConnectorIndex = 1;

            LinkerMiddleLeft.ConnectorIndex = -1;
            LinkerMiddleRight.ConnectorIndex = -1;
        }
    }

    private void UpdateGameObjectName()
    {
        var conn0 = TileReference.GetConnector(TileConnectorType.Left).Value;
        var conn1 = TileReference.GetConnector(TileConnectorType.Right).Value;

        gameObject.name = $"Tile [{conn0}-{conn1}]";
    }
}
