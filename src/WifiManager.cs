/*
 * Returns the Wi-Fi signal strength as a level from 0 to 4, reading the connection's RSSI through
 * the activity's wifi system service and bucketing it into five levels with Android's static
 * calculateSignalLevel.
 */
using UnityEngine;

namespace Briletro
{
    public static class WifiManager
    {
        public static int GetLevel()  // ref) WifiManager.getRssi()
        {
            int level = 0;
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (AndroidJavaObject jWifiManager = curActivity.Call<AndroidJavaObject>("getSystemService", "wifi"))
                using (AndroidJavaObject jWifiInfo = jWifiManager.Call<AndroidJavaObject>("getConnectionInfo")) {
                    int rssi = jWifiInfo.Call<int>("getRssi");
                    // CallStatic on the instance invokes the static method of its class.
                    level = jWifiManager.CallStatic<int>("calculateSignalLevel", rssi, 5);
                }
            }

            return level;
        }
    }
}
