/*
 * Passes a tile dropped here to the boneyard; a dragged object without a UiBoneyardTile is
 * ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiBoneyardDropZone : MonoBehaviour, IDropHandler
{
    public UiBoneyard ParentBoneyard;

    void IDropHandler.OnDrop(PointerEventData eventData)
    {
        var tile = eventData.pointerDrag.GetComponent<UiBoneyardTile>();
        if (tile)
        {
            ParentBoneyard.OnDropTile(tile.Tile);
        }
    }
}
