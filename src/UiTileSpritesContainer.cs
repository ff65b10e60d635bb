/*
 * Builds a lookup from a tile's pair of values to its sprite, using sprite names such as "3_5". A
 * sprite for unequal values is stored under both orders, so either order finds it.
 */
using DominoLogic;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiTileSpritesContainer : SingletonMonoBehaviour<UiTileSpritesContainer>
{
	public List<Sprite> Tiles;

	private Dictionary<int, Sprite> tilesCache = new Dictionary<int, Sprite>();

	protected override void OnAwake()
	{
		foreach (Sprite tile in Tiles)
		{
			try
			{
				// A name must start with two integers separated by an underscore; any other name,
				// or a pair already added, throws, and that sprite is logged and skipped without
				// stopping the loop.
				string[] parts = tile.name.Split('_');
				int value1 = int.Parse(parts[0]);
				int value2 = int.Parse(parts[1]);
				tilesCache.Add(MakeIndex(value1, value2), tile);
				if (value1 != value2)
				{
					tilesCache.Add(MakeIndex(value2, value1), tile);
				}
			}
			catch (Exception ex)
			{
				Debug.LogErrorFormat("Can't add tile to cache: {0} Exception:\n {1}", tile.name, ex);
			}
		}
	}

	public Sprite Get(int value1, int value2)
	{
		// A pair with no sprite throws KeyNotFoundException.
		return tilesCache[MakeIndex(value1, value2)];
	}

	public Sprite Get(Tile tile)
	{
		return Get(tile.GetConnector(TileConnectorType.Left).Value, tile.GetConnector(TileConnectorType.Right).Value);
	}

	private int MakeIndex(int value1, int value2)
	{
		// The key is value1*100+value2, so (3,5) gives 305 and (5,3) gives 503; keys stay distinct
		// while values stay within 0..99.
		return value1 * 100 + value2;
	}
}
