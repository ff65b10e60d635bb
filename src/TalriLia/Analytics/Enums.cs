/*
 * Value sets for analytics reporting: screens, ad kinds and ad events, game events, modes by
 * player count, theme items and provider-facing categories.
 */
namespace TalriLia.Analytics
{
    /// <summary>
    /// The first member is the screen reported before any screen is shown.
    /// </summary>
    public enum AppScreen
    {
        Menu,
        Game,
        EndRound,
        EndGame,
        Settings,
        Scoreboard
    }

    public enum AdvertisementType
    {
        Interstitial,
        MediumRect
    }

    public enum AdvertisementEvent
    {
        Show,
        Close
    }

    public enum GameEvent
    {
        Start,
        Finish,
        Win,
        Lose
    }

    /// <summary>
    /// Each value pairs one of three modes with a table of two or four players, so six values cover
    /// every combination.
    /// </summary>
    public enum GameMode
    {
        Mult5Players2,
        Mult5Players4,
        BlockPlayers2,
        BlockPlayers4,
        DrawPlayers2,
        DrawPlayers4
    }

    public enum ThemeItem
    {
        Background
    }

    public enum NonPaidItem
    {
    }

    public enum InAppPurchaseItem
    {
    }

    public enum InAppPurchaseEvent
    {
    }

    public enum TutorialSource
    {
    }

    public enum TutorialScreen
    {
    }
}
