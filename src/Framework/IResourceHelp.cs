/*
 * Resource-helper contract: clone a named object from a path under a parent, load typed assets by
 * path or by key and name, preload with a completion callback, unload by name, load and unload
 * scenes asynchronously, and clear everything.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Framework
{
    public interface IResourceHelp
    {
        GameObject Clone(string path, string name, Transform parent);
        T LoadAsset<T>(string path) where T : UnityEngine.Object;
        T LoadResAsset<T>(string path) where T : UnityEngine.Object;
        void StartPreLoadAsset(Action callBack);
        /// <summary>
        /// Splits an address into the key and name pair that LoadExisting takes.
        /// </summary>
        void AddressToKeyAndName(string address, out string key, out string name);
        void UnloadAsset(string name, bool unload = false);
        T LoadExisting<T>(string key, string name) where T : UnityEngine.Object;
        /// <summary>
        /// The mode defaults to Additive, which adds the scene to those already loaded.
        /// </summary>
        AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive);
        AsyncOperation UnloadSceneAsync(string sceneName);
        void Clear();
    }
}
