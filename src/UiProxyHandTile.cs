/*
 * A hand view item that only stores the Tile it receives through ISetData and exposes it through
 * the Tile property.
 */
using DominoLogic;
using UnityEngine;

public class UiProxyHandTile : MonoBehaviour, ISetData<Tile>
{
	public Tile Tile { get; private set; }

	void ISetData<Tile>.SetData(Tile data)
	{
		Tile = data;
	}
}
