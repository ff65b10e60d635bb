/*
 * One snap point on a tile. TileView sets ConnectedTo on both ends of a link, and -1 means no
 * connector.
 */
using UnityEngine;

public class TileViewLinker : MonoBehaviour
{
    public TileView Parent;
    public TileViewLinker ConnectedTo;
    public int ConnectorIndex = -1;

    public void UpdateConnectorActivity(int connectorIndex)
    {
        ConnectorIndex = connectorIndex;
    }
}
