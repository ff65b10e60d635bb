/*
 * Data shapes for two remote config values, read by FullSerializer with fsProperty naming each
 * JSON key: game hint and rewarded-video defaults, and ads settings.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

[Serializable]
public class RcdGameConfig
{
	[fsProperty(Name = "ShowMatchingTilesByDefault")]
	public bool ShowMatchingTilesByDefault;

	[fsProperty(Name = "ShowScoringHintsByDefault")]
	public bool ShowScoringHintsByDefault;

	[fsProperty(Name = "ShowHintSystemOptionsInSettings")]
	public bool ShowHintSystemOptionsInSettings;

	[fsProperty(Name = "RewardedVideoByDefault")]
	public bool RewardedVideoByDefault;
}

[Serializable]
public class RcdAdsConfig
{
	[fsProperty(Name = "InterstitialProbability")]
	public float InterstitialProbability;

	/// <summary>
	/// Starts as an empty dictionary, so a new instance never holds null here.
	/// </summary>
	[fsProperty(Name = "CustomParameters")]
	public Dictionary<string, string> CustomParameters = new Dictionary<string, string>();
}
