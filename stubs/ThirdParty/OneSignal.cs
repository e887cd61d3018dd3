// Stand-in for the OneSignal push notification SDK: Init only logs the call.
using UnityEngine;

public static class OneSignal
{
    public static void Init(string appId, string googleProjectNumber)
    {
        Debug.Log("OneSignal.Init(" + appId + ", " + googleProjectNumber + ")");
    }
}
