/*
 * Calls a static tryFix on a Java helper and returns its result; any exception in reaching or
 * calling the helper also yields true.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public static class FixAndroidOCrash
    {
        private const string JavaClassName = "com.garnorex.unity.UnityFixAndroidOCrash";

        public static bool TryFix()
        {
            try {
                using (AndroidJavaClass jc = new AndroidJavaClass(JavaClassName)) {
                    return jc.CallStatic<bool>("tryFix");
                }
            } catch (Exception) {
                return true;
            }
        }
    }
}
