/*
 * Image extensions that set sprites from sprite atlases or from a downloaded image, or switch an
 * image to a grey material. Each atlas is loaded through the game's resource manager the first
 * time its type is asked for and is then kept in a static cache for the life of the process.
 * Downloads run as coroutines on the GameSystem instance, so the sprite appears only after the
 * request finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.U2D;

namespace Game
{

    public static class SpritesUtill
    {
        private static Dictionary<SpritesType, SpriteAtlas> _spriteAtlas = new Dictionary<SpritesType, SpriteAtlas>(10);
        public static void SetSprite(this Image target, string key, SpritesType type)
        {
            // Each type is loaded once; a null result from the resource manager is cached as well,
            // and a type outside this switch adds no entry, so the lookup below throws.
            if (!_spriteAtlas.ContainsKey(type))
            {
                switch (type)
                {
                    case SpritesType.CommonAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_Common));
                        break;
                    case SpritesType.FruitAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_Fruit));
                        break;
                    case SpritesType.ComboAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_Combo));
                        break;
                    case SpritesType.TaskAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_Task));
                        break;
                    case SpritesType.PopUpGuideAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_PopupGuide));
                        break;
                    case SpritesType.SettingAtlas:
                        _spriteAtlas.Add(type, GameSystem._resourceManager.LoadAsset<SpriteAtlas>(Const.Spriteatlas_Setting));
                        break;
                }
            }

            target.sprite = _spriteAtlas[type].GetSprite(key);
        }

        public static void SetSprite(this Image target, string url)
        {
            // Returns at once; the sprite is set later, and not at all if the request fails.
            GameSystem.instance.StartCoroutine(GetUrlSprite(target, url));
        }

        static IEnumerator GetUrlSprite(Image target, string url)
        {
            UnityWebRequest wr = new UnityWebRequest(url);
            DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
            wr.downloadHandler = texD1;
            yield return wr.SendWebRequest();
            int width = 256;
            int height = 256;
            // On success the whole downloaded texture becomes the sprite, pivoted at its centre;
            // on a network error the image is left as it was.
            if (!wr.isNetworkError)
            {
                Texture2D t = new Texture2D(width, height);
                t = texD1.texture;
                Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                target.sprite = s;
            }
            // Disposed in both cases to release the request's native resources.
            wr.Dispose();
        }

        private static Material grayMaterial;
        private static Material GetGreyMat()
        {
            // When the shader cannot be found, null is returned and the lookup is tried again on
            // the next call.
            if (grayMaterial == null)
            {
                Shader shader = Shader.Find("UI/Default Grey");
                if (shader != null)
                {
                    grayMaterial = new Material(shader);
                }
            }
            return grayMaterial;
        }

        public static void SetUIGray(this Image target)
        {
            target.material = GetGreyMat();
            // Marks the material dirty so the change is drawn on the next canvas update.
            target.SetMaterialDirty();
        }
    }
}
