/*
 * Sets and reads clipboard text through static methods of a Java helper, opening and releasing a
 * Java class reference on each call.
 */
using UnityEngine;

namespace Briletro
{
    public static class Pasteboard
    {
        public static void SetText(string text)
        {
            using (AndroidJavaClass jClipboard = new AndroidJavaClass("com.garnorex.unity.UnityClipboard")) {
                jClipboard.CallStatic("setText", text);
            }
        }

        public static string GetText()
        {
            using (AndroidJavaClass jClipboard = new AndroidJavaClass("com.garnorex.unity.UnityClipboard")) {
                return jClipboard.CallStatic<string>("getText");
            }
        }
    }
}
