namespace DominoLogic {
    public static class BoardOrientation {
        public const int Horizontal = 0;
        public const int Vertical = 1;
    }
}
