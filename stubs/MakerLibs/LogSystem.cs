// Stand-in for the maker's logging library (LogSystem, LogChannelBase): Initialize logs that it ran; channels are plain marker classes.
using UnityEngine;

public class LogSystem
{
    public void Initialize(string settings)
    {
        Debug.Log("[log] LogSystem initialized");
    }
}

/// <summary>Base of the game's log channel types (LogChannel.*); it has no members of its own.</summary>
public class LogChannelBase
{
}
