/*
 * Preloads the Addressables groups named in preloadKeys into ResourceMap objects and serves later
 * loads from that in-memory cache. An address is split into the label before its first slash and
 * the name after its last slash, and the asset is looked up in that label's map. Scenes go through
 * SceneManager, and LoadResAsset reads from the Resources folder, bypassing the cache.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace Framework
{
    public sealed class ResourceHelp : IResourceHelp
    {
        private readonly Dictionary<string, ResourceMap> _assetResourceMaps;
        /// <summary>
        /// Labels loaded by StartPreLoadAsset, in this order; LoadAsset can find only assets under
        /// these labels.
        /// </summary>
        private string[] preloadKeys = new string[] {"common","uipanel","sounds" };
        public ResourceHelp()
        {
            _assetResourceMaps = new Dictionary<string, ResourceMap>(preloadKeys.Length);
        }

        /// <summary>
        /// Loads one label at a time, awaiting each. A label whose load does not succeed is left
        /// out of the cache, and the callback still runs after the last label, so lookups under
        /// that label later return null.
        /// </summary>
        public async void StartPreLoadAsset(Action callBack)
        {
        
            foreach (var key in preloadKeys)
            {
                Debugger.Log("加载资源名称：" + key);
                var handle = Addressables.LoadAssetsAsync<UnityEngine.Object>(key, res =>
                 {
                 });

                await handle.Task;

                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    Debugger.Log("资源名称：" + key + "加载成功");
                    ResourceMap rm = new ResourceMap(key, handle.Result);
                    _assetResourceMaps.Add(key, rm);
                }
            }

            callBack?.Invoke();
        }

        #region 优化加载
        /// <summary>
        /// 将路径转换为键值和名字
        /// </summary>
        /// <param name="address">路径</param>
        /// <param name="key">键值</param>
        /// <param name="name">资源名称</param>
        public void AddressToKeyAndName(string address, out string key, out string name)
        {
            key = "";
            name = "";
            int startIndex = 0;
            // Example: "uipanel/Main/LoginPanel" gives key "uipanel" and name "LoginPanel"; an
            // address with no slash makes IndexOf return -1 and Substring throw.
            int length = address.IndexOf("/", StringComparison.Ordinal);
            //获得键值
            key = address.Substring(startIndex, length);
            startIndex = address.LastIndexOf("/", StringComparison.Ordinal) + 1;
            length = address.Length - startIndex;
            //获得名字
            name = address.Substring(startIndex, length);
        }
        /// <summary>
        /// Returns null when the label was never preloaded; otherwise returns whatever that label's
        /// map finds for the name.
        /// </summary>
        public T LoadExisting<T>(string key, string name) where T : UnityEngine.Object
        {
            if (_assetResourceMaps.ContainsKey(key))
            {
                return _assetResourceMaps[key].Find<T>(name);
            }
            return null;
        }

        #endregion

        public GameObject Clone(string path, string name, Transform parent)
        {
            // The path must be in label/.../name form with its label preloaded; otherwise nothing
            // is instantiated and null is returned.
            GameObject res = LoadAsset<GameObject>(path);

            if (res != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(res, parent);
                // Renamed so the instance carries the caller's name instead of Unity's "(Clone)"
                // suffix.
                go.name = name;
                return go;
            }

            return null;
        }

        public T LoadResAsset<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        public T LoadAsset<T>(string path) where T : UnityEngine.Object
        {
            this.AddressToKeyAndName(path, out var key, out var name);
            return this.LoadExisting<T>(key, name);
        }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            AsyncOperation ao = null;
            try
            {
                // Additive by default, so the new scene opens alongside the ones already loaded.
                ao = SceneManager.LoadSceneAsync(sceneName, mode);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed; the caller then receives null and must check
                // for it.
                Debugger.LogError("{0}---{1}", sceneName, e);
            }

            return ao;
        }

        public void UnloadAsset(string name, bool unload = false)
        {
            return;
        }

        public AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return SceneManager.UnloadSceneAsync(sceneName);
        }

        public void Clear()
        {
        }
        
    }
}
