/*
 * A UI fruit that sits on a ring node. It loads its sprite and sizes its collider, shadow and tail
 * from it, then flies from a start point to an end point when shot. After that it subscribes to
 * FruitEventArgs broadcasts so it can turn with the ring. Rotation tweens spin the outer
 * _fruitItem while turning _fruit the opposite way, so the icon stays upright. SetState fires
 * animator triggers, and other methods play merge-upgrade, magic-highlight, failed-shot and press
 * animations. FruitNode must be assigned before any rotation or event handling, because those read
 * _node's ID, Angle and neighbours.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class FruitItem : MonoBehaviour
    {
        [SerializeField]
        private Transform _fruitItem;
        [SerializeField]
        private Image _fruitIcon; //fruitIcon
        [SerializeField]
        private RectTransform _fruit;
        [SerializeField]
        private Transform _start;
        [SerializeField]
        private Transform _end;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private CircleCollider2D _collider2D;
        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private Image _tail;
        [SerializeField]
        private Text _txt_Id;
        [SerializeField]
        private RectTransform _shadow;
        [SerializeField]
        private RectTransform _root;
        [SerializeField]
        private Image _highLightIcon;
        /// <summary>
        /// The ring node this fruit occupies. RefreshIcon writes the icon width back into its
        /// Radius when it is set.
        /// </summary>
        private Node _node;
        /// <summary>
        /// Reference icon width. IconScale divides the current width by this, so an 84-wide icon
        /// gives a scale of 2.
        /// </summary>
        public const float K_BASE_FRUIT_SIZE = 42f;

        public Node FruitNode
        {
            get { return _node; }
            set { _node = value; }
        }

        private FruitEventArgs _eventArgs;
        private Config.FruitData _fruitData;

        public Config.FruitData FruitData
        {
            get { return _fruitData; }
            set { _fruitData = value; }
        }

        public Transform EndTransform { get => _end; }
        public Transform Fruit { get => _fruit; }

        /// <summary>
        /// Only read by the null-args branch of the event handler, which skips snapping while a
        /// Rotate tween is running.
        /// </summary>
        private FruitState _fruitState = FruitState.Idle;
        /// <summary>
        /// The icon's full native width, not half of it. The collider radius uses half.
        /// </summary>
        private float _radius;

        public float IconScale { get => _radius / K_BASE_FRUIT_SIZE; }

        /// <summary>
        /// Needs _fruitData set beforehand, since RefreshIcon reads its icon and color.
        /// </summary>
        public void Init()
        {
            transform.position = Vector3.zero;
            _highLightIcon.color = Color.clear;
            RefreshIcon();
        }

        public void InitWithData(Config.FruitData data)
        {
            _fruitData = data;
            RefreshIcon();
            OnSetNewIconAnim();
        }

        /// <summary>
        /// Places the fruit directly at the end point with no flight, snaps to the node angle, then
        /// subscribes to rotation events. Because OnMoveComplete sets the state to Shoot, the Idle
        /// set just before does not last.
        /// </summary>
        public void InitWithConfig(Config.FruitData data)
        {
            InitWithData(data);
            _fruit.position = _end.position;
            FruitItemRotate();
            SetState(FruitState.Idle);
            OnMoveComplete();
        }

        /// <summary>
        /// Both the flight and the tail growth use MoveSpeed as a duration in seconds, so they
        /// finish together. The callback runs only after the fruit has subscribed to rotation
        /// events.
        /// </summary>
        public void Move(Action _callBack)
        {
            TouchUp();
            // Jumps back to the start point first, so repeated shots always fly the full distance.
            _fruit.position = _start.position;

            _fruit.DOMove(_end.position, Framework.XSingletonSO<Config.GameConfig>.Instance.MoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                OnMoveComplete();
                _callBack?.Invoke();
            });

            // The tail starts at zero height and stretches along Y as the fruit travels, then is
            // hidden.
            _tail.transform.localScale = new Vector3(1f, 0f, 1f);
            _tail.gameObject.SetActive(true);
            _tail.transform.DOScaleY(1f, Framework.XSingletonSO<Config.GameConfig>.Instance.MoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                _tail.gameObject.SetActive(false);
            });
        }

        void OnMoveComplete()
        {
            // Pairs with OnRemoveEvent. Until that is called, every broadcast reaches this fruit.
            GameSystem._eventManager.AddListener<FruitEventArgs>(FruitItemRotate);
            SetState(FruitState.Shoot);
        }

        public void FruitItemRotate(object obj, Framework.IEventArgs args)
        {
            // An explicit cast: a null args stays null and takes the else branch, while another
            // args type would throw.
            _eventArgs = (FruitEventArgs)args;
            if (_eventArgs != null)
            {
                // ID 0 is a broadcast to all fruits, and each one turns to its own node angle. A
                // matching ID turns only this fruit, to the angle carried in the event.
                if (_eventArgs.fruitID == 0)
                {
                    SetState(FruitState.Rotate);
                    FruitItemRotate(_eventArgs.time, _eventArgs.callBack);
                }
                if (_eventArgs.fruitID == _node.ID)
                {
                    SetState(FruitState.Rotate);
                    FruitItemRotate(_eventArgs.time, _eventArgs.callBack, _eventArgs.Angle);
                }
            }
            else
            {
                // A null event only re-snaps over 0.1 s, and only if no rotation is in progress.
                if (_fruitState != FruitState.Rotate)
                    FruitItemRotate(0.1f);
            }
        }

        // 设置旋转或者翻转角度

        public void FruitItemRotate()
        {
            // Snaps without tweening. _fruit gets the negated angle, so the icon's world rotation
            // cancels out.
            _fruitItem.localEulerAngles = new Vector3(0, 0, _node.Angle % 360);
            _fruit.transform.localEulerAngles = new Vector3(0, 0, -_node.Angle % 360);
        }
        public void FruitItemRotate(float time, Action<int> callBack = null)
        {
            FruitItemRotate(time, callBack, _node.Angle);
        }

        public void FruitItemRotate(float time, Action<int> callBack, float angle)
        {
            if (_node.Next != null)
                Debugger.Log($"<color=white>当前节点ID:{_node.ID}----下一个节点ID：{_node.Next.ID}----当前角度：{_fruitItem.localEulerAngles.z}----目标角度：{_node.Angle}----下一个节点角度：{_node.Next.Angle}</color>");
            if (_node.Previous != null)
                Debugger.Log($"<color=white>当前节点ID:{_node.ID}----上一个节点ID：{_node.Previous.ID}----当前角度：{_fruitItem.localEulerAngles.z}----目标角度：{_node.Angle}----上一个节点角度：{_node.Previous.Angle}</color>");

            // 在原基础加上一定的360°的倍数
            var _offsetRotate = (int) Mathf.Abs(_node.Angle) / 350 * 360;
            // The OnUpdate keeps the counter-rotation in step every frame. On completion the
            // callback gets the node ID, the icon is set exactly to -angle mod 360, and the state
            // returns to Idle.
            _fruitItem.DOLocalRotate(new Vector3(0, 0, _offsetRotate + angle), time, RotateMode.Fast).OnUpdate(() =>
             {
                 _fruit.transform.localEulerAngles = new Vector3(0, 0, -_fruitItem.localEulerAngles.z);
             }).OnComplete(() =>
             {
                 callBack?.Invoke(_node.ID);
                 _fruit.transform.localEulerAngles = new Vector3(0, 0, -angle % 360); // 数值控制上需要反着来！
                 SetState(FruitState.Idle);
             });
        }

        /// <summary>
        /// Same as the Action&lt;int&gt; overload but always targets the node's own angle, uses
        /// DOTween's default rotate mode, and calls back with no argument.
        /// </summary>
        public void FruitItemRotate(float time, Action callBack)
        {
            if (_node.Next != null)
                Debugger.Log($"<color=white>当前节点ID:{_node.ID}----下一个节点ID：{_node.Next.ID}----当前角度：{_fruitItem.localEulerAngles.z}----目标角度：{_node.Angle}----下一个节点角度：{_node.Next.Angle}</color>");
            if (_node.Previous != null)
                Debugger.Log($"<color=white>当前节点ID:{_node.ID}----上一个节点ID：{_node.Previous.ID}----当前角度：{_fruitItem.localEulerAngles.z}----目标角度：{_node.Angle}----上一个节点角度：{_node.Previous.Angle}</color>");

            var _offsetRotate = (int) Mathf.Abs(_node.Angle) / 350 * 360;
            _fruitItem.DOLocalRotate(new Vector3(0, 0, _offsetRotate + _node.Angle), time).OnUpdate(() =>
             {
                 _fruit.transform.localEulerAngles = new Vector3(0, 0, -_fruitItem.localEulerAngles.z);
             }).OnComplete(() =>
             {
                 callBack?.Invoke();
                 _fruit.transform.localEulerAngles = new Vector3(0, 0, -_node.Angle % 360);
                 SetState(FruitState.Idle);
             });
        }

        public void RefreshIcon()
        {
            // SetNativeSize makes the sprite's pixel size the icon's size, and everything below
            // derives from that.
            SpritesUtill.SetSprite(_fruitIcon, _fruitData.FruitIcon, SpritesType.FruitAtlas);
            _fruitIcon.SetNativeSize();
            var size = _fruitIcon.rectTransform.sizeDelta;
            var shadowSize = _shadow.sizeDelta;
            // Scales the shadow uniformly so its width matches the icon. For example, an 84-wide
            // icon and a 42-wide shadow give a scale of 2.
            _shadow.localScale = Vector3.one * (size.x / shadowSize.x);
            _tail.gameObject.SetActive(false);
            _tail.color = _fruitData.FruitColor;
            var tailSize = _tail.rectTransform.sizeDelta;
            // The tail keeps its height but takes the fruit container's width.
            tailSize.x = _fruit.sizeDelta.x;
            _tail.rectTransform.sizeDelta = tailSize;
            _radius = _fruitIcon.rectTransform.sizeDelta.x;
            _collider2D.radius = _radius / 2f;
            if (_node != null)
                _node.Radius = _radius;
        }

        /// <summary>
        /// 射中后吧碰撞的水果类移除监听
        /// </summary>
        public void OnRemoveEvent()
        {
            GameSystem._eventManager.RemoveListener<FruitEventArgs>(FruitItemRotate);
        }

        public void SetAnimationState(AnimationState _state)
        {

        }

        /// <summary>
        /// 升级开始，当前果子播放升级开始动画
        /// 
        /// </summary>
        public void OnBeforeUpgrade()
        {
            _animator.SetTrigger("Disappear");
            Debugger.Log("<color=#88ff00>[1]OnBeforeUpgrade -> Disappear: " + gameObject.name + "</color>");
        }

        /// <summary>
        /// 升级中，升级果子的归位动画
        /// </summary>
        public void OnMergeUpgrade()
        {
            Debugger.Log("--- Fruit " + gameObject.name + " -> OnMergeInAnim");
            _animator.SetTrigger("Appear");
        }

        // 升级结束，果子跳动动画
        // direction to -1 left to 1 right
        public float OnMergeToOver(int dir = -1, Action onComplete = null)
        {
            var oldOrder = _canvas.sortingOrder;
            var oldIndex = transform.GetSiblingIndex();
            _canvas.sortingOrder += 2000;
            transform.SetSiblingIndex(1000);
            var baseOffset = 60 * IconScale;
            var scale = 1.4f * IconScale * _fruit.transform.localScale.x;
            scale = Mathf.Min(scale, 300 / _fruitIcon.rectTransform.sizeDelta.x);
            var oldPos = _fruit.transform.localPosition; // 这个报错位置变换了
            var offsetX = dir * baseOffset;

            float time1 = 0.12f;
            float time2 = 0.12f;
            float time3 = 0.05f;
            Debugger.Log("<color=orange>[2]OnMergeToOver -> Tween: " + gameObject.name + "</color>");
            _fruit.transform.DOLocalMoveX(offsetX, time1).SetEase(Ease.OutSine).OnStepComplete(() =>
            {
                _fruit.transform.DOLocalMoveX(offsetX * 0.2f, time2).SetEase(Ease.InSine).OnStepComplete(() =>
                {
                    _fruit.transform.DOLocalMoveX(0f, time3).OnStepComplete(() =>
                    {
                        _canvas.sortingOrder = oldOrder;
                        transform.SetSiblingIndex(oldIndex);
                    });
                    _fruit.transform.DOScale(scale * 0.2f, time3);
                });
                _fruit.transform.DOScale(scale * 0.8f, time2);
            });
            _fruit.transform.DOScale(scale, time1);
            return time1 + time2 + time3;
        }

        // 升级后果子出现动画 -> 果子发射
        public void OnSetNewIconAnim()
        {
            SetState(FruitState.Appear);
            Debugger.Log("<color=cyan>[3]OnSetNewIconAnim -> Appear: " + gameObject.name + "</color>");
        }

        // 状态机轮子
        private void SetState(FruitState state)
        {
            _fruitState = state;
            switch (state)
            {
                case FruitState.Appear:
                    _animator.SetTrigger(Animator.StringToHash("Appear"));
                    break;
                case FruitState.Shoot:
                    _animator.SetTrigger(Animator.StringToHash("Shoot"));
                    break;
            }
        }

        /// <summary>
        /// The overlay shows the sprite named by the current _fruitData. It fades from clear to
        /// white over 0.5 s, then is cleared before the icon is refreshed and the Shoot trigger
        /// fires.
        /// </summary>
        public void OnUseMagic()
        {
            SpritesUtill.SetSprite(_highLightIcon, _fruitData.FruitIcon, SpritesType.FruitAtlas);
            _highLightIcon.SetNativeSize();
            _highLightIcon.color = Color.clear;
            _highLightIcon.DOColor(Color.white, 0.5f).OnComplete(() =>
            {
                _highLightIcon.color = Color.clear;
                RefreshIcon();
                SetState(FruitState.Shoot);
            });

        }

        public void FaileMove(System.Action callBack)
        {
            // Prefers the previous neighbour, then the next, and falls back to this node when it
            // has neither.
            var node = _node.Previous != null ? _node.Previous : _node.Next != null ? _node.Next : _node;
            FruitItemRotate(0.3f, null, node.Angle);
            // Rises by both radii over 0.3 s while turning to the neighbour's angle. The callback
            // runs right after the rise, not after the flash. The flash is 6 half-loops of 0.5 s
            // between red and pale red.
            _fruit.DOLocalMoveY(_fruit.anchoredPosition.y + node.Radius + _node.Radius, 0.3f).OnComplete(() =>
            {
                _fruitIcon.color = Color.red;
                _fruitIcon.DOColor(new Color(1, 0.4f, 0.4f), 0.5f).SetLoops(6, LoopType.Yoyo);
                callBack?.Invoke();
            });
        }

        public void TouchDown()
        {
            // Press feedback shrinks only _root to 0.9. TouchUp, which Move also calls, restores
            // it.
            _root.DOScale(Vector3.one * 0.9f, 0.1f);
        }

        public void TouchUp()
        {
            _root.DOScale(Vector3.one, 0.1f);
        }
    }
}
