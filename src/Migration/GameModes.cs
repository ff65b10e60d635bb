namespace Migration
{
    /// <summary>
    /// The old modes; their names are the suffixes of the old PlayerPrefs keys.
    /// </summary>
    public enum GameModes
    {
        MULT_5,
        DRAW,
        BLOCK
    }
}
