/*
 * Maps the player's settings to fixed JSON keys through fsProperty names, so a C# property can be
 * renamed while saved records stay readable.
 */
using FullSerializer;

/// <summary>
/// The player's settings as they are saved. A new record is a first session with sound on.
/// </summary>
public class SettingsData
{
    [fsProperty(Name = "is_first_session")]
    public bool IsFirstSession { get; set; }

    [fsProperty(Name = "is_sound")]
    public bool IsSound { get; set; }

    [fsProperty(Name = "highlight_matching_tiles")]
    public bool HighlightMatchingTiles { get; set; }

    [fsProperty(Name = "highlight_matching_tiles_changed")]
    public bool HighlightMatchingTilesChanged { get; set; }

    [fsProperty(Name = "show_scoring_hints")]
    public bool ShowScoringHints { get; set; }

    [fsProperty(Name = "show_scoring_hints_changed")]
    public bool ShowScoringHintsChanged { get; set; }

    [fsProperty(Name = "show_hint_system_options_in_settings")]
    public bool ShowHintSystemOptionsInSettings { get; set; }

    [fsProperty(Name = "color_index")]
    public int ColorIndex { get; set; }

    /// <summary>
    /// A new record has IsFirstSession and IsSound true, every other flag false, and ColorIndex 0.
    /// </summary>
    public SettingsData()
    {
        IsFirstSession = true;
        IsSound = true;
    }
}
