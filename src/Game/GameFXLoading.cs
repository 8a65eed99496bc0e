/*
 * Switches a loading overlay between two looks. The first is a black background at 0.01 alpha with
 * the root hidden. The second is a 70 % black background with the root shown. Other LoadingType
 * values leave it unchanged.
 */
using Framework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameFXLoading : UIBehaviourBase
    {
        [SerializeField]
        private Image background;
        [SerializeField]
        private GameObject root;

        public void ShowLoading(LoadingType type)
        {
            switch (type)
            {
                case LoadingType.LoadingType1:
                    background.color = new Color(0, 0, 0, 0.01f);
                    root.SetActive(false);
                    break;
                case LoadingType.LoadingType2:
                    background.color = new Color(0, 0, 0, 0.7f);
                    root.SetActive(true);
                    break;

            }
        }
    }
}
