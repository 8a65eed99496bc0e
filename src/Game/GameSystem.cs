/*
 * Bootstraps the game as a persistent MonoBehaviour: its Start coroutine caches framework modules
 * into static fields, initializes player data, tasks, configs and managers, and begins asset
 * preloading that ends in an additive load of the main scene. Unity's update, late, fixed, focus
 * and destroy callbacks are forwarded to FrameworkMode, which drives the modules. When the
 * scene-loaded event arrives, the Loading scene is unloaded, business data is initialized, and
 * after a short delay the main and popup UIs are pushed and the game starts. The static fields and
 * instance stay null until Start has run.
 */
using Config;
using Framework;
using Framework.Sound;
using Framework.Time;
using Framework.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace Game
{
    public class GameSystem : MonoBehaviour
    {
        public static ResourceManager _resourceManager;

        public static EventManager _eventManager;

        public static UIManager _uiManager;

        public static TimeManager _TimeManager;

        public static SoundManager _SoundManager;
        
        public static TouchManager _TouchManager;

        public static RedEnvelopeManager _RedEnvelopeManager;

        public static PlayerManager _PlayerManager;

        public static PropsUseManager _PropsUseManager;

        public static Vendor _Vendor;

        public static TaskManager TaskManager;

        [Header("是否开启调试")]
        public bool isDebugger = false;

        [Header("是否存储玩家数据")]
        public bool isUsedData = false;

        private static GameSystem _gameSystem;

        /// <summary>
        /// Assigned at the top of Start, not in Awake, so code running in other Awake methods sees
        /// null here.
        /// </summary>
        public static GameSystem instance 
        { 
            get { return _gameSystem; }
        }

        private IEnumerator Start()
        {
            _gameSystem = this;
            // Keeps this object and its per-frame forwarding to FrameworkMode alive across scene
            // loads.
            DontDestroyOnLoad(this);
            _resourceManager = FrameworkMode.GetModule<ResourceManager>();
            _eventManager = FrameworkMode.GetModule<EventManager>();
            _PropsUseManager = FrameworkMode.GetModule<PropsUseManager>();
            _uiManager = FrameworkMode.GetModule<UIManager>();
            _TimeManager = FrameworkMode.GetModule<TimeManager>();
            _SoundManager = FrameworkMode.GetModule<SoundManager>();
            _TouchManager = FrameworkMode.GetModule<TouchManager>();
            _RedEnvelopeManager = FrameworkMode.GetModule<RedEnvelopeManager>();
            _PlayerManager = FrameworkMode.GetModule<PlayerManager>();
            _Vendor = FrameworkMode.GetModule<Vendor>();
            TaskManager = FrameworkMode.GetModule<TaskManager>();

            // Runs before TaskManager.Init; isUsedData is passed straight through from the
            // Inspector flag.
            _PlayerManager.InitData(isUsedData);

            TaskManager.Init();
            Debugger.useLog = isDebugger;
            LanvaTec.Log.Enabled = isDebugger;
            if (isDebugger)
            {
                SRDebug.Init();
            }

            // Registered before the preload starts so the listener is in place before the scene
            // load can complete and raise SceneLoadedEventArgs.
            _eventManager.AddListener<SceneLoadedEventArgs>(OnSceneLoadedCallback);
            _resourceManager.StartPreLoadAsset(()=>
            {
                // Additive mode keeps the current scene loaded alongside the new one; the Loading
                // scene is removed later in OnSceneLoadedCallback.
                _resourceManager.LoadSceneAsync("Scene", LoadSceneMode.Additive);
            });
            // A separate persistent object given to the sound manager as its root, so it survives
            // scene changes like this one.
            GameObject soundMgr = new GameObject("SoundManager");
            DontDestroyOnLoad(soundMgr);
            _SoundManager.SetSoundRoot = soundMgr;
            //配置读取
            XSingleton<GuideNodeAgent>.GetInstance.Init();
            XSingleton<GameController>.GetInstance.Init();
            //管理器初始化
            _RedEnvelopeManager.Init();
            LanvaTec.GalroZa.Init();
            _Vendor.Init();
            
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Yields until the end of the frame; nothing follows in this coroutine.
            yield return new WaitForEndOfFrame();
        }

        private void Update()
        {
            FrameworkMode.Update(Time.deltaTime);
            // In Unity the Android back button also reports as Escape, so either raises
            // EscapeEventArgs.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                _eventManager.Trigger<EscapeEventArgs>(this);
            }
        }

        private void LateUpdate()
        {
            FrameworkMode.LateUpdate(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so modules
            // receive that value.
            FrameworkMode.FixedUpdate(Time.deltaTime);
        }

        private void OnDestroy()
        {
            // Because the object persists across scenes, this runs only when it is destroyed
            // directly or the application quits.
            FrameworkMode.ShutDown();
        }
        
        private void OnApplicationFocus(bool focus)
        {
            FrameworkMode.ApplicationFocus(focus);
        }
        
        private void OnSceneLoadedCallback(System.Object sender, IEventArgs e)
        {
            Debugger.Log("结束加载");
            // Removes the Loading scene now that the additively loaded main scene is in place.
            _resourceManager.UnloadSceneAsync("Loading");
            _RedEnvelopeManager.InitBusiData();
            _PlayerManager.InitBusiData();
            TaskManager.RefreshStatus();
            _PropsUseManager.InitBusiData();
            // After 0.3 seconds the loading screen is hidden, UIGameMain and then UIPopupPanel are
            // pushed, and only after that does GameController start the game.
            _TimeManager.doOnce(0.3f, () =>
            { 
                _uiManager.HideLoading();
                _uiManager.Push<UIGameMain>();
                _uiManager.Push<UIPopupPanel>();
                XSingleton<GameController>.GetInstance.OnGameStart();
            });
            
        }
    }
}
