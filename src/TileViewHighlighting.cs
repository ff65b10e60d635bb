/*
 * Tints a tile's sprites every frame: HighlightColor when this on-table tile has a tail connector
 * matching the player's selected hand tile, white otherwise.
 */
using DominoLogic;
using System.Linq;
using UnityEngine;

public class TileViewHighlighting : MonoBehaviour
{
    public SpriteRenderer[] Sprites;
    public Color HighlightColor;

    private Tile tile;

    public void SetTile(Tile tile)
    {
        this.tile = tile;
    }
    
    void Update()
    {
        // Until SetTile is called, the sprites keep whatever colour they already had.
        if (tile == null)
            return;

        if (HasToBeHighlighted())
        {
            foreach (SpriteRenderer sprite in Sprites)
            {
                sprite.color = HighlightColor;
            }
        }
        else
        {
            foreach (SpriteRenderer sprite in Sprites)
            {
                sprite.color = Color.white;
            }
        }
    }

    private bool HasToBeHighlighted()
    {
        if (tile.IsOnTable == true)
        {
            PlayerController myPlayer = ActorControllerRegistry.Instance.MyPlayer;
            // Example: a table tile whose tail connector shows 4 lights up while the selected hand
            // tile has a connector with value 4. With no player or no selection it stays white.
            return myPlayer != null && 
                myPlayer.SelectedTileInHand != null && 
                tile.Connectors.Any(i => i.IsTail && myPlayer.SelectedTileInHand.HasConnectorWithValue(i.Value)) == true;
        }
        return false;
    }
}
