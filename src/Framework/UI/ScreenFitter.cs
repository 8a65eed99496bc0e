using UnityEngine;

namespace Framework.UI
{
    /// <summary>
    /// Tells whether the screen is taller than 2:1, where the top bar moves down below the notch
    /// by SAFE_TOP_HEIGHT canvas units.
    /// </summary>
    public class ScreenFitter
    {
        public const float SAFE_TOP_HEIGHT = 80f;

        public bool IsLongScreen
        {
            get { return (float)Screen.height / Screen.width > 2f; }
        }
    }
}
