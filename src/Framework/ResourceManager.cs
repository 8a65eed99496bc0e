/*
 * Forwards asset loading, prefab cloning and scene loading to a replaceable helper, which is a
 * ResourceHelp unless SetResourceHelper swaps it. Scene loads started through LoadSceneAsync are
 * kept by scene name. OnUpdate polls them each frame and raises a loading event with progress for
 * each unfinished one. Once a load reports done, it raises a loaded event and stops tracking that
 * load. The two event argument objects are created once and reused, so their fields are
 * overwritten before each trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Collections.Generic;

namespace Framework
{
    public class ResourceManager : IClose, IUpdate
    {
        /// <summary>
        /// Fetched once at construction and used only by OnUpdate to publish scene events.
        /// </summary>
        private EventManager _eventManager;
        /// <summary>
        /// A single reused instance, so a receiver that keeps it sees the values of the next
        /// trigger.
        /// </summary>
        private SceneLoadingEventArgs _sceneLoadingEventArgs;
        private SceneLoadedEventArgs _sceneLoadedEventArgs;
        /// <summary>
        /// Pending scene loads keyed by scene name; an entry leaves only when OnUpdate sees it
        /// done.
        /// </summary>
        private Dictionary<string, AsyncOperation> _sceneAsyncOperations;

        private IResourceHelp _resourceHelp;


        public ResourceManager()
        {
            _eventManager = FrameworkMode.GetModule<EventManager>();
            _sceneAsyncOperations = new Dictionary<string, AsyncOperation>();
            _sceneLoadingEventArgs = new SceneLoadingEventArgs();
            _sceneLoadedEventArgs = new SceneLoadedEventArgs();
            SetResourceHelper(new ResourceHelp());
        }

        /// <summary>
        /// With null, the forwarding methods below return null, default or nothing instead of
        /// calling a helper.
        /// </summary>
        public void SetResourceHelper(IResourceHelp resourceHelp)
        {
            this._resourceHelp = resourceHelp;
        }

        #region --工具方法--
        public void StartPreLoadAsset(Action callBack = null)
        {    
            _resourceHelp?.StartPreLoadAsset(callBack);
        }

        public GameObject Clone(string path, string name, Transform parent = null)
        {
            return _resourceHelp?.Clone(path, name, parent);
        }

        public T LoadAsset<T>(string path) where T : UnityEngine.Object
        {
            // With no helper, or a null result from it, callers get null, since T is a reference
            // type.
            return _resourceHelp?.LoadAsset<T>(path) ?? default(T);
        }
        public T LoadResAsset<T>(string path) where T : UnityEngine.Object
        {
            return _resourceHelp?.LoadResAsset<T>(path) ?? default(T);
        }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            if (_resourceHelp == null)
            {
                return null;
            }

            var asyncOperation = _resourceHelp.LoadSceneAsync(sceneName, mode);
            // Loading a scene whose earlier load is still tracked throws, because Add rejects
            // duplicate keys. A scene that is not in the build gives no operation to track.
            if (asyncOperation != null)
            {
                _sceneAsyncOperations.Add(sceneName, asyncOperation);
            }
            return asyncOperation;
        }

        public void UnloadSceneAsync(string sceneName)
        {
            if (_resourceHelp == null)
            {
                return;
            }

            _resourceHelp.UnloadSceneAsync(sceneName);
        }
        #endregion
        #region --IClose--
        public override void OnClose()
        {
            if (_resourceHelp != null)
            {
                _resourceHelp.Clear();
            }
        }
        #endregion
        #region --IUpdate--
        public void OnUpdate(float deltaTime)
        {
            if (_sceneAsyncOperations.Count>0)
            {

                // Only the first finished load found in a frame is handled: its entry is removed
                // and the method returns at once, so enumeration never continues over the changed
                // dictionary. Entries after it get their events next frame.
                foreach (var item in _sceneAsyncOperations)
                {
                    Debugger.Log("加载场景进度"+ item.Value.progress.ToString());
                    if (item.Value.isDone)
                    {
                        _sceneLoadedEventArgs.SceneName = item.Key;
                        _eventManager.Trigger(this, _sceneLoadedEventArgs);
                        _sceneAsyncOperations.Remove(item.Key);
                        return;
                    }
                    _sceneLoadingEventArgs.SceneName = item.Key;
                    _sceneLoadingEventArgs.Progress = item.Value.progress;
                    _eventManager.Trigger(this, _sceneLoadingEventArgs);
                }       
            }
        #endregion
        }
    }
}
