/*
 * Scene component that exposes the local player's hand tile list for other components to read.
 */
using UnityEngine;

public class UiGameBoard : MonoBehaviour
{
    [Tooltip("Reference to list of player's hand to determine start position of tile view")]
    public UiMyHandTileList MyTileList;
}
