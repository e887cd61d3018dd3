// Stand-in for Prime31's Etcetera plugin for Android: the native share sheet only logs the call.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage)
        {
            Debug.Log("EtceteraAndroid.shareWithNativeShareIntent(" + text + ", " + subject + ", " + chooserTitle + ", " + pathToImage + ")");
        }
    }
}
