/*
 * A static logger that prefixes each message with "[JA] " and sends it to Unity's Debug.Log,
 * LogWarning or LogError according to level. Enabled is a static bool that defaults to false, so
 * D, W and E drop every message until some code sets it to true.
 */
namespace LanvaTec
{
    using UnityEngine;

    public class Log
    {
        //  ===================================================
        //  静态参数
        //  ===================================================
        public const string LOG_HEADER = "JA";

        public const string EDITOR_COLOR_GREEN = "#88ff00";

        //  ===================================================
        //  静态属性
        //  ===================================================
        public static bool Enabled;

        //  ===================================================
        //  静态方法
        //  ===================================================
        public static void D(string message)
        {
            if (!Enabled) return;
            // E.g. D("ready") prints "[JA] ready" at info level.
            Debug.Log("[" + LOG_HEADER + "] " + message);
        }
        public static void W(string message)
        {
            if (!Enabled) return;
            Debug.LogWarning("[" + LOG_HEADER + "] " + message);
        }
        public static void E(string message)
        {
            if (!Enabled) return;
            Debug.LogError("[" + LOG_HEADER + "] " + message);
        }
    }
}
