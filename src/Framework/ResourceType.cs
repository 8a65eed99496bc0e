/*
 * Constant resource paths: the UI panel root folder and the Logcat prefab.
 */
using UnityEngine;

namespace Framework
{
    public class ResourceType
    {
        //UI界面的根路径
        public const string UIPanelPath = "uipanel/";
        /// <summary>
        /// Logcat预制体
        /// </summary>
        public const string LogcatPath = "Debugger/Logcat";
    }
}
