namespace DominoLogic {
    /// <summary>
    /// Left is the default. The order differs from ActorSeatType, so casting between them
    /// mismatches.
    /// </summary>
    public enum BranchType {
        Left,
        Right,
        Top,
        Bottom
    }
}
