/// <summary>
/// Numbers representing a team in a game.
/// </summary>
public static class Team {
    public const int Team0 = 0;
    public const int Team1 = 1;

    /// <summary>
    /// Any value other than 0 is treated as team 1 and maps to 0.
    /// </summary>
    public static int GetOpponent(int team){
        if (team == Team0){
            return Team1;
        } else {
            return Team0;
        }
    }
}
