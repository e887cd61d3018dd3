/*
 * Holds a second server base with endpoint paths and keeps two per-key counters in PlayerPrefs,
 * one summing play time and one counting sessions.
 */
using UnityEngine;

public class GlobalSettings
{
    public static string ServerBase = "http://echo.jsontest.com";

    public static string EndpointPing = "/ping/";
    public static string EndpointInitialConfiguration = "/config/init/";
	public static string EndpointAreaConfiguration = "/config/area/{0}/";

    public static void AddLocalPlayTime(string key, int time)
    {
        // A missing key reads as 0, so the first call stores time itself; with 30 stored, adding
        // 15 leaves 45.
        int internalTime = PlayerPrefs.GetInt(key, 0);
        internalTime += time;
        PlayerPrefs.SetInt(key, internalTime);
    }

    public static int GetLocalPlayTime(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void AddLocalSessionCount(string key)
    {
        int sessionCount = PlayerPrefs.GetInt(key, 0);
        sessionCount++;
        PlayerPrefs.SetInt(key, sessionCount);
    }

    public static int GetLocalSessionCount(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }
}
