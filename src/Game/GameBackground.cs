/*
 * Holds a background RectTransform and a 1080-wide reference UI width. Init runs on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameBackground : MonoBehaviour
    {
        public static float BaseUIWidth = 1080.0f;

        public RectTransform background;

        private void Awake()
        {
            Init();
        }

        public void Init()
        {
            var scale = Screen.width / BaseUIWidth;
        }
    }
}
