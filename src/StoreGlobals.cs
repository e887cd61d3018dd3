/*
 * Holds store identifiers and the store page link; the Play and Windows store IDs start empty.
 */
using UnityEngine;

public static class StoreGlobals {
    public static string iTunesID = "YOUR_ITUNES_APP_ID";
    public static string gPlayID = string.Empty;
    public static string wStoreID = string.Empty;

    public static string storeURL = "http://play.google.com/store/apps/details?id=com.lanvano.mathburger";
}
