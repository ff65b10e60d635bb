/*
 * Typed accessors on RemoteConfigSystem that fix the remote key for each value, so callers don't
 * repeat key strings; the last returns the raw string instead of a deserialized object.
 */
using System.Collections.Generic;

public static class RemoteConfigSystemExtension
{
	public static RcdGameConfig GetGameConfig(this RemoteConfigSystem system)
	{
		return system.GetValue<RcdGameConfig>("game_config");
	}

	public static List<string> GetTestingDevices(this RemoteConfigSystem system)
	{
		return system.GetValue<List<string>>("testing_devices");
	}

	public static RcdAdsConfig GetAdsConfig(this RemoteConfigSystem system)
	{
		return system.GetValue<RcdAdsConfig>("ads_config");
	}

    public static string GetTomilhoJson(this RemoteConfigSystem system)
    {
        return system.GetValueString("fm_tomilho_v1");
    }
}
