namespace DominoLogic {
    /// <summary>
    /// Connector indexes of a tile: 0 and 1 are its faces, 2 and 3 a spinner's sides.
    /// </summary>
    public static class TileConnectorType {
        public const int Left = 0;
        public const int Right = 1;
        public const int Top = 2;
        public const int Bottom = 3;
    }
}
