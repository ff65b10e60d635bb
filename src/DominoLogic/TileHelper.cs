/*
 * Provides LINQ and list extensions for domino tiles: filtering by connector value, and an
 * in-place random shuffle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DominoLogic {
    public static class TileHelper {

        /// <summary>
        /// Lazy filter. A spinner also matches through its top and bottom connectors.
        /// </summary>
        public static IEnumerable<Tile> FindTilesWithValue(this IEnumerable<Tile> tiles, int value) {
            return tiles.Where(i => i.Connectors.Any(j => j.Value == value));
        }

        public static IEnumerable<Tile> FindTilesWithValues(this IEnumerable<Tile> tiles, IEnumerable<int> values) {
            return tiles.Where(i => i.Connectors.Any(j => values.Contains(j.Value)));
        }

        public static void Shuffle(this List<Tile> tiles) {
            Shuffle<Tile>(tiles);
        }

        /// <summary>
        /// Fisher–Yates shuffle: from the last slot down, each slot is swapped with a random slot
        /// at or before it. Random.Range excludes its integer upper bound, hence the + 1. A list of
        /// 0 or 1 items is left as it is.
        /// </summary>
        public static void Shuffle<T>(this List<T> list) {
            int numberOfTilesLeft = list.Count;
            while (numberOfTilesLeft > 1) {
                numberOfTilesLeft--;
                int randomIndex = UnityEngine.Random.Range(0, numberOfTilesLeft + 1);

                T tempValue = list[numberOfTilesLeft];
                list[numberOfTilesLeft] = list[randomIndex];
                list[randomIndex] = tempValue;
            }
        }
    }
}
