/*
 * Switchable logging to the Unity console: each method writes only when its own static flag is
 * true, and the green and red variants wrap the text in rich-text color tags. All three flags
 * start false, so nothing is logged until a caller sets them.
 */
using UnityEngine;

namespace MyLog
{
    public static class MyLogger
    {
        public static bool bLogGreen = false;
        public static bool bLogRed = false;
        public static bool bLog = false;

        public static void LogGreen(string text)
        {
            if (bLogGreen)
            {
                UnityEngine.Debug.Log(string.Format("<color=green>{0}</color>", text));
            }
        }

        public static void LogRed(string text)
        {
            if (bLogRed)
            {
                UnityEngine.Debug.Log(string.Format("<color=red>{0}</color>", text));
            }
        }

        public static void Log(string text)
        {
            if (bLog)
            {
                UnityEngine.Debug.Log(text);
            }
        }

    }
}
