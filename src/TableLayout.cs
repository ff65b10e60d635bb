using System;
using UnityEngine;
using System.Collections.Generic;
using DominoLogic;

public class TableLayout : MonoBehaviour
{
    /// <summary>
    /// Первоначальный размер ластренного тайла
    /// </summary>
    private const float InitialSize = 2f;

    /// <summary>
    /// Размер тайла который занимают двойные тайлы (в перпендикулярном к направлению тайла направлении)
    /// </summary>
    private const float DoubleTileSize = 0.5f;

    /// <summary>
    /// Размер тайла который занимают обычные тайлы (в перпендикулярном к направлению тайла направлении)
    /// </summary>
    private const float SingleTileSize = 1f;

    /// <summary>
    /// На сколько уменьшить размер доступной цепочки, если перед ее началом (стартовым тайлом) стоит обычный тайл
    /// </summary>
    private const float ReduceSubChainSizeIfPrevSingleTile = 1.5f;

    /// <summary>
    /// На сколько уменьшить размер доступной цепочки, если перед ее началом (стартовым тайлом) стоит двойной тайл
    /// </summary>
    private const float ReduceSubChainSizeIfPrevDoubleTile = 2f;

    [Header("UI View Area Padding")]
    /// <summary>
    /// Ссылка на область окна, в котором располагается сцена игры, но без кнопок и других элементов интерфейса(меню, кнопки перехода к меню настроек, чата и т.д.)
    /// Исключаем их, так как они не влияют на расположение костяшек.
    /// </summary>
    public TableLayoutPlayArea TablePlayArea;

    /// <summary>
    /// Вспомогательная переменная, используется для хранения результатов ластроения.
    /// </summary>
    private Rect placeholdersDrawRect;

    /// <summary>
    /// Вспомогательная переменная, используется для хранения результатов ластроения.
    /// </summary>
    private Rect tilesDrawRect;

    /// <summary>
    /// Minimal size of the table view area
    /// </summary>
    public Vector2 MinViewAreaSize = new Vector2(5, 5);

    /// <summary>
    /// Полная область в которой отображаются костяшки и плейсхолдеры (если нажать кнопку показа подсказки)
    /// </summary>
    public Rect ViewArea { get; private set; }

    /// <summary>
    /// Построить доступные игроку подсказки о возможностях выложить тайл в ответ на его ход
    /// </summary>
    /// <remarks>
    /// Метод рассчитывает все доступные игроку варианты выложить выбранные им костяшки
    /// </remarks>
    public void BuildTable(bool checkAllPlayable)
    {
        // The selected tile is read before the passes below, because each pass rebuilds the board
        // and only the last one is left on screen.
        Tile selectedTile = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.SelectedTileInHand;
        if (checkAllPlayable)
        {
            List<Tile> playable = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.GetPlayableTiles();

            Rect allTilesRect = Rect.zero;
            Rect allPlaceholdersRect = Rect.zero;
            foreach (Tile tile in playable)
            {
                // Each playable tile gets its own layout pass so the view area covers every
                // placeholder the player could see, not only those of the current selection.
                var tileResult = BuildTable(tile, true, null);
                allTilesRect = allTilesRect.Expand(tileResult.TilesRect);
                allPlaceholdersRect = allPlaceholdersRect.Expand(tileResult.PlaceholdersRect);
            }
            
            // A pass with no selected tile measures the board as it stands, so the view still
            // covers it when no tile is playable.
            var boardResult = BuildTable(null, true, null);
            allTilesRect = allTilesRect.Expand(boardResult.TilesRect);
            allPlaceholdersRect = allPlaceholdersRect.Expand(boardResult.PlaceholdersRect);

            Rect viewArea = allTilesRect.Expand(allPlaceholdersRect);
            viewArea = LimitViewAreaToMinSize(viewArea);
            
            // This final pass decides what stays on screen: the layout and placeholders for the
            // selected tile only, while the view area keeps the union of all passes.
            BuildTable(selectedTile, true, null);
            
            ViewArea = viewArea;
            placeholdersDrawRect = allPlaceholdersRect;
            tilesDrawRect = allTilesRect;
        }
        else
        {
            // Only the selected tile is considered here, so the view area fits the current hints
            // and may change size when the selection changes.
            BuildTableResult result = BuildTable(selectedTile, true, null);
            Rect res = result.TilesRect.Expand(result.PlaceholdersRect);
            ViewArea = res;
            placeholdersDrawRect = res;
            tilesDrawRect = res;
        }
    }

    /// <summary>
    /// Построить выложенные костяшки без подсказок
    /// </summary>
    public void BuildTableSimple()
    {
        BuildTableResult result = BuildTable(null, false, null);
        Rect res = result.TilesRect.Expand(result.PlaceholdersRect);
        ViewArea = res;
        placeholdersDrawRect = res;
        tilesDrawRect = res;
    }

    /// <summary>
    /// Ограничение размера области, в которой отображаются костяшки, так чтобы он был не менее <see cref="MinViewAreaSize"/>.
    /// </summary>
    /// <remarks>
    /// Изменение размеров происходит относительно центра окна. Остальные свойства прямоугольника остаются без изменений.
    /// </remarks>
    private Rect LimitViewAreaToMinSize(Rect viewArea)
    {
        // Setting width or height moves the centre, so it is saved and put back to grow the rect
        // evenly around it. Example: a 2x2 rect centred at (1,1) with a 5x5 minimum becomes 5x5,
        // still centred at (1,1).
        Vector2 cachedCenter = viewArea.center;
        viewArea.width = Mathf.Max(viewArea.width, MinViewAreaSize.x);
        viewArea.height = Mathf.Max(viewArea.height, MinViewAreaSize.y);
        viewArea.center = cachedCenter;
        return viewArea;
    }
    
    /// <summary>
    /// Lays out all tiles from the centric tile outward and optionally shows placeholders. It
    /// returns the rects of tiles and placeholders and does not change ViewArea.
    /// </summary>
    private BuildTableResult BuildTable(Tile selectedTile, bool showPlaceholders, Rect? placeholdersLimitRect)
    {
        BuildTableResult result = new BuildTableResult();

        Tile centric = SingletonMonoBehaviour<GameController>.Instance.Mode.Board.Centric;

        foreach (TileView tileView in SingletonMonoBehaviour<TileViewRegistry>.Instance.GetAll())
        {
            // Links from an earlier pass are cleared first so each pass rebuilds positions from
            // scratch; otherwise stale links would survive a rebuild.
            tileView.UnlinkAll();
        }

        // Markers are hidden at the start of every pass, so only the placeholders of the last pass
        // stay visible.
        SingletonMonoBehaviour<TablePlaceholders>.Instance.HidePlaceholders();

        if (centric != null)
        {
            TileView view = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(centric);
            // The centric tile is the anchor; every branch is positioned relative to it.
            view.MoveOnDefaultPosition();
            result.TilesRect = result.TilesRect.Expand(view.TileRect);
            
            foreach (TileConnector connector in centric.Connectors)
            {
                // Each connector of the centric tile starts its own branch, with a start direction
                // taken from the connector index.
                BuildBranch(connector, selectedTile, showPlaceholders, placeholdersLimitRect, ref result);
            }   
        }
        else
        {
            if (showPlaceholders)
            {
                // Стол пуст - показываем плейсхолдер для выбранной костяшки в центре
                if (selectedTile != null)
                {
                    // With an empty table there is no tail to attach to, so a null tail and linker
                    // place the marker at the world origin.
                    SingletonMonoBehaviour<TablePlaceholders>.Instance.ShowPlaceholder(selectedTile, null, null);
                    Rect plac = SingletonMonoBehaviour<TablePlaceholders>.Instance.GetPlaceholderRect(selectedTile, null);
                    result.PlaceholdersRect = result.PlaceholdersRect.Expand(plac);
                }
            }
        }

        return result;
    }

    private void BuildBranch(
        TileConnector startConnector, 
        Tile selectedTile, 
        bool showPlaceholders, 
        Rect? placeholdersLimitRect, 
        ref BuildTableResult result)
    {
        Chain chain = GetChain(startConnector, selectedTile);
        foreach (ChainNode node in chain.Nodes)
        {
            LinkNextTile(node, showPlaceholders, placeholdersLimitRect, ref result);
        }
    }

    /// <summary>
    /// Places one chain node. A tile already on the table is linked to the previous tile's linker
    /// for the node direction; a tile not on the table can only be the selected tile and becomes a
    /// placeholder.
    /// </summary>
    private void LinkNextTile(ChainNode node, bool showPlaceholders, Rect? placeholdersLimitRect, ref BuildTableResult result)
    {
        bool isNewDirection = node.IsNewDirection;
        Vector3 direction = node.Direction;
        TileConnector nextConnector = node.NextConnector;
        TileConnector prevConnector = node.PrevConnector;
        
        Tile prevTile = prevConnector.Parent;
        TileView prevView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(prevTile);
        // The linker depends on the direction, so a node that turns the chain takes a side linker
        // of the previous tile.
        TileViewLinker prevLinker = prevView.GetLinkerForDirection(prevConnector.ConnectorIndex, direction);

        Tile nextTile = nextConnector.Parent;
        if (nextTile.IsOnTable)
        {
            TileView nextView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(nextTile);
            TileViewLinker nextLinker = nextView.GetTopLinker(nextConnector.ConnectorIndex);
            nextView.LinkToTile(nextLinker, prevLinker);

            result.TilesRect = result.TilesRect.Expand(nextView.TileRect);
        }
        else
        {
            if (showPlaceholders)
            {
                Rect placeholderRect = SingletonMonoBehaviour<TablePlaceholders>.Instance.GetPlaceholderRect(nextTile, prevLinker);

                // Если костяшка в том же направления, проверяем не слишком ли она далеко (если есть ограничение по площади ui)
                //      Если костяшка перпендикулярного направления - показываем не важно где она
                if (isNewDirection || placeholdersLimitRect == null || placeholdersLimitRect.Value.Contains(placeholderRect))
                {
                    SingletonMonoBehaviour<TablePlaceholders>.Instance.ShowPlaceholder(nextTile, prevConnector, prevLinker);
                }
                else
                {
                    // Пытаемся при рисовании костяшки из стартового направления (левое/правое от центра) рисовать не в следующем тайле, а в том же, но
                    //      в сторону перпендикулярную основному пути цепочки
                    TileViewLinker sideLinker = prevView.GetLinkerForDirection(prevConnector.ConnectorIndex, Vector3Helper.GetRight(direction));
                    SingletonMonoBehaviour<TablePlaceholders>.Instance.ShowPlaceholder(nextTile, prevConnector, sideLinker);

                    // This rect is taken from the original linker, not the side one, so the
                    // reported placeholder rect stays at the straight position.
                    placeholderRect = SingletonMonoBehaviour<TablePlaceholders>.Instance.GetPlaceholderRect(nextTile, prevLinker);
                }

                result.PlaceholdersRect = result.PlaceholdersRect.Expand(placeholderRect);
            }
        }
    }

    /// <summary>
    /// Получить цепочку в которой прописаны позиции. 
    /// Расчет происходит в зависимости от того есть ли 
    ///     1) доступное для расстановки пространство (уменьшать, создавать ветвления вверх/вниз)
    ///     2) и в зависимости от текущего существущего положения тайлов
    /// </summary>
    private static Chain GetChain(TileConnector startConnector, Tile selectedTile)
    {
        // Each try widens the branch by one unit. If no size in 100 tries gives a chain, an empty
        // chain is returned and nothing in that branch gets linked.
        const int maxIterations = 100;
        float size = InitialSize;
        for (int iteration = 0; iteration < maxIterations; iteration++)
        {
            Chain? res = GetChainForStartSize(startConnector, selectedTile, size);
            if (res.HasValue)
            {
                return res.Value;
            }
            else
            {
                // A null result means the turns ran out at this size, so a larger start size is
                // tried.
                size += 1;
            }
        }
        return Chain.Empty;
    }

    /// <summary>
    /// Построить цепочку для данного стартового размера ветви, или вернуть пустое значение если стартовый размер был недостаточен,
    /// в следствии чего была исчерпана доступная ширина/высота область. При возврате пустого значения стоит попробовать еще раз с другим стартовым расширением.
    /// </summary>
    private static Chain? GetChainForStartSize(TileConnector startConnector, Tile selectedTile, float size)
    {
        Chain chain = Chain.Empty;

        TileConnector prevConnector = startConnector;
        TileConnector nextConnector = GetConnected(startConnector, selectedTile);

        // Если связь с доской не имеет продолжения - возвращаем начальный пустой список
        if (nextConnector == null)
        {
            // An empty chain here is a valid result and ends the retry loop in GetChain.
            return chain;
        }

        Vector3 direction = GetStartDirection(startConnector);

        // Сколько размера ветви занято уже
        float takenSize = 0f;
        
        // Количество поворотов ветви.
        int changeDirections = 0;

        while (true)
        {
            Tile tile = prevConnector.Parent;
            Tile nextTile = nextConnector.Parent;
            
            float sizePerTile = 0f;

            // Doubles take half the length of a regular tile along the chain, since they lie
            // across it.
            if (nextTile.IsDouble)
            {
                sizePerTile = DoubleTileSize;
            }
            else
            {
                sizePerTile = SingleTileSize;
            }

            // Если есть еще достаточно ширины на выложить следующую костяшку
            if (takenSize + sizePerTile <= size)
            {
                // TakenSize is the length used along the current straight run, counting this tile.
                takenSize += sizePerTile;
                chain.Nodes.Add(new ChainNode()
                {
                    PrevConnector = prevConnector,
                    NextConnector = nextConnector,
                    Direction = direction,
                    IsNewDirection = false,
                    TakenSize = takenSize
                });
            }
            else
            {
                // The tile does not fit on the current run, so the chain turns and the tile starts
                // the new run.
                changeDirections++;

                // Количество поворотов цепочки ограничено. Каждый поворот после первого уменьшает доступный размер,
                // чтобы ветви не пересекались.
                const int maxDirectionChanges = 4;
                if (changeDirections < maxDirectionChanges)
                {
                    if (changeDirections > 1)
                    {
                        // From the second turn on, the run is shortened depending on the tile
                        // before the turn. Example: size 4 with a single tile before the second
                        // turn leaves 2.5.
                        if (tile.IsDouble)
                        {
                            size -= ReduceSubChainSizeIfPrevDoubleTile;
                        }
                        else
                        {
                            size -= ReduceSubChainSizeIfPrevSingleTile;
                        }
                    }

                    // Если после изменения направления появляется возможность выложить костяшку - продолжаем цепочку в новом направлении
                    if (sizePerTile <= size)
                    {
                        // A new run starts with only this tile counted.
                        takenSize = sizePerTile;
                        // Turning 90 degrees about Z: left becomes down, then right, then up. The
                        // chain wraps around in one rotational direction.
                        direction = Quaternion.Euler(0, 0, 90) * direction;
                        chain.Nodes.Add(new ChainNode()
                        {
                            PrevConnector = prevConnector,
                            NextConnector = nextConnector,
                            Direction = direction,
                            IsNewDirection = true,
                            TakenSize = takenSize
                        });
                    }
                    else
                    {
                        // Once the run is shorter than one tile, this size cannot hold the chain.
                        return null;
                    }
                }
                else
                {
                    // Three turns are allowed; a fourth fails this size.
                    return null;
                }
            }
            // Берем для следующего тайла коннектор (конец тайла из которого выходит связь)
            prevConnector = GetOutConnectorOnTile(nextConnector, selectedTile);
            if (prevConnector == null)
            {
                // A tile with no further link ends the branch; the chain built so far is complete.
                return chain;
            }

            // По этому коннектору берем соединение с другим тайлом
            nextConnector = GetConnected(prevConnector, selectedTile);
        }
    }

    /// <summary>
    /// Возращает конец тайла из которого будет выходить связь (отображение следующего тайла). 
    /// В случае если это тупиковая связь - возвращает null
    /// </summary>
    private static TileConnector GetOutConnectorOnTile(TileConnector inConnector, Tile selectedTile)
    {
        // The first other connector with a link is taken, so a tile with more than one onward link
        // continues along one of them only.
        foreach (TileConnector connector in inConnector.Parent.Connectors)
        {
            if (connector == inConnector) continue;
            if (GetConnected(connector, selectedTile) == null) continue;
            return connector;
        }

        return null;
    }

    /// <summary>
    /// Возвращает коннектор на другом конце соединения, учитывая, что выбранный игроком
    /// <paramref name="selectedTile"/> может быть приложен к свободному концу цепочки
    /// </summary>
    private static TileConnector GetConnected(TileConnector connector, Tile selectedTile)
    {
        // A real link on the table comes before a virtual link to the selected tile.
        if (connector.Connected != null) return connector.Connected;
        // A free tail may link virtually to the selected tile if it is still in hand and is not
        // the tile the tail belongs to; the tile then joins by the end with the same value.
        if (connector.IsTail && selectedTile != null && !selectedTile.IsOnTable && connector.Parent != selectedTile)
        {
            return selectedTile.GetConnectorWithValue(connector.Value);
        }
        return null;
    }

    /// <summary>
    /// Возвращает направление (через статичные предопределенные вектора) для стартовой ветви цепочки
    /// </summary>
    private static Vector3 GetStartDirection(TileConnector startConnector)
    {
        // Indices 0 to 3 map to left, right, up and down. Any other index throws, so the centric
        // tile must not have more than four connectors.
        switch (startConnector.ConnectorIndex)
        {
            case TileConnectorType.Left:
                return Vector3.left;
            case TileConnectorType.Right:
                return Vector3.right;
            case TileConnectorType.Top:
                return Vector3.up;
            case TileConnectorType.Bottom:
                return Vector3.down;
            default:
                throw new ArgumentException($"Wrong connector index: {startConnector.ConnectorIndex}");
        }
    }

    private struct Chain
    {
        /// <summary>
        /// Список всех тайлов в ветви.
        /// </summary>
        public List<ChainNode> Nodes;

        /// <summary>
        /// A new list on every access, so chains never share nodes.
        /// </summary>
        public static Chain Empty =>
            new Chain()
            {
                Nodes = new List<ChainNode>()
            };
    }

    private struct BuildTableResult
    {
        /// <summary>
        /// Прямоугольник который занимают ластраиваемые тайлы в системе координат Unity.
        /// </summary>
        public Rect TilesRect;
        /// <summary>
        /// Прямоугольник который занимают плейсхолдеры в системе координат Unity.
        /// </summary>
        public Rect PlaceholdersRect;
    }

    private struct ChainNode
    {
        /// <summary>
        /// The length used on the current run up to and including this node.
        /// </summary>
        public float TakenSize;
        public TileConnector PrevConnector;
        public TileConnector NextConnector;
        public Vector3 Direction;
        /// <summary>
        /// True for the node that starts a run after a turn. Such placeholders are always shown,
        /// whatever the limit rect.
        /// </summary>
        public bool IsNewDirection;
    }
}
