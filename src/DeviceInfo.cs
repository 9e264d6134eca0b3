/*
 * Reads device facts through Android's Java layer: the API level as a static field of
 * android.os.Build$VERSION, and display size and density from a Java helper that is given the
 * current Unity activity.
 */
using UnityEngine;

namespace Briletro
{
    public static class DeviceInfo
    {
        public static int GetAPILevel()
        {
            return GetDeviceProperty<int>("android.os.Build$VERSION", "SDK_INT");
        }

        public static void GetDisplayMetrics(out DisplayMetrics metrics)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (AndroidJavaClass jDeviceInfo = new AndroidJavaClass("com.garnorex.util.DeviceInfo")) {
                    // The helper returns a float array read at indices 0 to 3; pixel sizes are
                    // truncated to int, so 1080.0 becomes 1080.
                    float[] ret = jDeviceInfo.CallStatic<float[]>("getDisplayMetrics", curActivity);
                    metrics.width = (int)ret[0];
                    metrics.height = (int)ret[1];
                    metrics.xdpi = ret[3];
                    metrics.ydpi = ret[2];
                }
            }
        }

        /// <summary>
        /// Opens the named Java class, reads one static field as T and releases the class reference
        /// on return.
        /// </summary>
        private static T GetDeviceProperty<T>(string className, string propertyName)
        {
            using (AndroidJavaClass cls_Build = new AndroidJavaClass(className)) {
                return cls_Build.GetStatic<T>(propertyName);
            }
        }
    }
}
