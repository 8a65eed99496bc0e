/*
 * Abstract base for panels. Each view gets the shared managers from GameSystem and the singletons
 * as field initializers. InitPrototy gets the UIViewWindow, and subclasses call it through base
 * before they look up their named child elements. OnEnter, OnExit, OnPause and OnResume are the
 * lifecycle hooks. OnClose pops the top view from UIManager and removes the escape listener, and
 * OnEscape simply calls OnClose. Delay runs a callback after a wait on a coroutine. The same file
 * holds UIViewAttribute, which declares a panel's name, prefab path and layout, and
 * UIBehaviourBase, which gives transform shortcuts and calls Init from Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using TMPro;

using Game;
using Spine.Unity;
using Framework.UI;
using Framework.Sound;

namespace Framework.UI
{
    /// <summary>
    /// view 抽象基类
    /// </summary>
    public abstract class UIView : MonoBehaviour, IUIView
    {
        /// <summary>
        /// 资源管理
        /// </summary>
        protected ResourceManager ResMan = GameSystem._resourceManager;

        /// <summary>
        /// 事件管理
        /// </summary>
        protected EventManager EventMan = GameSystem._eventManager;

        /// <summary>
        /// 计时管理
        /// </summary>
        protected Time.TimeManager TimeMan = GameSystem._TimeManager;

        /// <summary>
        /// 声效管理
        /// </summary>
        protected SoundManager SoundMan = GameSystem._SoundManager;

        /// <summary>
        /// 点击管理
        /// </summary>
        protected TouchManager TouchMan = GameSystem._TouchManager;

        /// <summary>
        /// ui管理
        /// </summary>
        protected UIManager UIMan = GameSystem._uiManager;

        /// <summary>
        /// 供应商
        /// </summary>
        protected Vendor Vendor = GameSystem._Vendor;

        /// <summary>
        /// 工具管理
        /// </summary>
        protected ToolsManager ToolsMan = ToolsManager.GetInstance;

        /// <summary>
        /// 游戏管理
        /// </summary>
        protected GameController GameCon = GameController.GetInstance;

        /// <summary>
        /// 玩家管理
        /// </summary>
        protected PlayerManager Player = GameSystem._PlayerManager;

        /// <summary>
        /// Red-envelope manager, used by panels such as UIComboMoney.
        /// </summary>
        protected RedEnvelopeManager RedEnvelopeMan = GameSystem._RedEnvelopeManager;

        /// <summary>
        /// Null until InitPrototy runs. Subclasses look up their child elements through it.
        /// </summary>
        protected UIViewWindow _viewWindow;

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="parameters"></param>
        public abstract void OnEnter(params object[] parameters);

        /// <summary>
        /// 关闭
        /// </summary>
        public abstract void OnExit();

        /// <summary>
        /// 暂停
        /// </summary>
        public abstract void OnPause();

        /// <summary>
        /// 恢复
        /// </summary>
        public abstract void OnResume();

        /// <summary>
        /// 逃离
        /// </summary>
        public virtual void OnEscape(object obj, IEventArgs args)
        {
            // By default escape does the same as closing.
            OnClose();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void OnInit()
        {            
        }

        /// <summary>
        /// 结束
        /// </summary>
        public virtual void OnClose()
        {
            // Pops the top view. Subclasses that subscribe to escape in OnEnter depend on the
            // removal after it.
            UIMan.Pop(true);

            EventMan.RemoveListener<EscapeEventArgs>(OnEscape);
        }

        /// <summary>
        /// 原型初始化
        /// </summary>
        public virtual void InitPrototy()
        {
            // Looks on this same GameObject. If no UIViewWindow is there, the field stays null and
            // later lookups through it fail.
            _viewWindow = GetComponent<UIViewWindow>();
        }

        public void Delay(float time, Action callback)
        {
            // The coroutine belongs to this view, so Unity stops it if the GameObject is
            // deactivated or destroyed first.
            StartCoroutine(OnDelayCall(time, callback));
        }

        /// <summary>
        /// 延时执行
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        IEnumerator OnDelayCall(float time, Action callback)
        {
            // A time of zero or less still waits one frame before the callback.
            if (time > 0)
                yield return new WaitForSeconds(time);
            else
                yield return null;

            callback?.Invoke();
        }
    }

    /// <summary>
    /// Can be placed only on classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UIViewAttribute : Attribute
    {
        public string UIPanelName { get; private set; }

        public string ViewPath { get; private set; }

        public UILayout PanelLayout { get; private set; }

        public UIViewAttribute(string panelName, string viewPath, UILayout layout)
        {
            UIPanelName = panelName;
            ViewPath = viewPath;
            PanelLayout = layout;
        }
    }

    /// <summary>
    /// Base for row components. It caches the RectTransform and calls Init from Awake, and
    /// subclasses override Init for their setup.
    /// </summary>
    public class UIBehaviourBase : MonoBehaviour
    {
        private RectTransform _rectTransform;

        public bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 LocalPosition
        {
            get { return transform.localPosition; }
            set { transform.localPosition = value; }
        }

        public RectTransform RectTransform
        {
            // Null when the object has no RectTransform, and AnchoredPosition then throws.
            get { return _rectTransform; }
        }

        public Vector2 AnchoredPosition
        {
            get { return _rectTransform.anchoredPosition; }
            set { _rectTransform.anchoredPosition = value; }
        }

        public float Scale
        {
            // Reads only the x scale. The setter applies the same value to all three axes.
            get { return transform.localScale.x; }
            set { transform.localScale = Vector3.one * value; }
        }

        private void Awake()
        {
            // TryGetComponent leaves the field null if no RectTransform is found.
            transform.TryGetComponent<RectTransform>(out _rectTransform);
            
            Init();
        }

        public virtual void Init()
        {

        }
    }
}
