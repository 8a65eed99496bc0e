/*
 * Holds the app's build settings as an editable asset and hands out one shared copy through
 * Instance. Instance first loads the asset named AppBuildConfig from a Resources folder. If no
 * such asset exists, it creates an empty in-memory object with default fields instead. Either
 * result is cached for later calls. VersionCode turns the text in bundleVersionCode into a number.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace LanvaTec
{
	[CreateAssetMenu(order = 10, fileName = "AppConfig", menuName = "LanvaTec/Create AppBuildConfig")]
    public class AppBuildConfig : ScriptableObject
	{
        public const string EDITOR_BUILDER_RESOURCE_PATH = "LanvaTec/Builder/Resources";
        public const string BUILD_CONFIG_NAME = "AppBuildConfig";

        static string AppBuildConfigPath
        {
            get
            {
                // Yields "Assets/LanvaTec/Builder/Resources/AppBuildConfig.asset".
                string appConfigPath = "Assets/" + EDITOR_BUILDER_RESOURCE_PATH + "/" + BUILD_CONFIG_NAME;
                appConfigPath = appConfigPath + ".asset";
                return appConfigPath;
            }
        }

#region "Con/Des/Private"
		/// <summary>
		/// Cache behind Instance; null until the first access, then reused for the rest of the
		/// session.
		/// </summary>
		static AppBuildConfig instance = null;

		[Header("[基础配置]")]
		public string displayName = "";
        public string ouputName = "";
        public string bundleVersion = "";
        public string bundleVersionCode = "";
        /// <summary>
        /// int.TryParse sets ret to 0 when parsing fails, so "12" gives 12, while "", null or "1.2"
        /// give 0.
        /// </summary>
        public int VersionCode
        {
            get
            {
                int ret = 0;
                int.TryParse(bundleVersionCode, out ret);
                return ret;
            }
        }

        [Header("[自动构建]")]
        public bool enableAutoBuild = false;

        [Header("[测试开关]")]
        public bool debugMode = false;
        public bool useObfuscator = false;

        [Header("[FIR发布]")]
		public FirSettings FIR;

		[Header("[iOS 发布配置]")]
		public iOSConfig iOS;
		[Serializable]
		public struct FirSettings
		{
			public bool enabled;
			public string apiToken;
		}

		[Header("[Android 发布设置]")]
		public AndroidConfig Android;

        [Header("[构建Addressable资源]")]
        public bool buildAddressableBundle = false;

        [Header("[发布Bundles到CDN]")]
        public bool publishBundles = false;

        public static AppBuildConfig Instance
		{
			get
			{
				if(null == instance)
				{
					// Resources.Load finds only an asset stored under a Resources folder with this
					// name, such as the one AppBuildConfigPath points to.
					instance = Resources.Load<AppBuildConfig>(BUILD_CONFIG_NAME);
				}
				if(null == instance)
				{
					// This fallback has empty strings and false flags, and it is never written to
					// disk. Because it is cached, later calls stop retrying the load.
					instance = ScriptableObject.CreateInstance<AppBuildConfig>();
				}
				return instance;
			}
		}
#endregion
	}
}
