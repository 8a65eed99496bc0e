/*
 * Build settings per platform: Android signing and export choices, and the iOS provisioning name,
 * team id and permission-prompt descriptions.
 */
using System;

namespace LanvaTec
{
    /// <summary>
    /// Marked Serializable so that Unity can store and edit these public fields.
    /// </summary>
    [Serializable]
    public struct AndroidConfig
    {
        public string keystoreName;
        public string keystorePass;
        public string keyaliasName;
        public string keyaliasPass;
        public bool exportProject;
        public bool buildAAB;
    }

    [Serializable]
    public struct iOSConfig
    {
        public string provisioningName;
        public string teamId;
        public string descUserTrackingUsage;
        public string descCameraUsage;
        public string descLocationUsage;
        public string descMicrophone;
        public string descPhotoLibraryUsage;
    }
}
