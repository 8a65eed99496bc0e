/*
 * A crab that repeatedly walks a fixed waypoint path while active. Each cycle waits the cooldown,
 * shows the spine graphic at the first waypoint, and tweens it along a Catmull-Rom curve over the
 * move time before hiding it. Clicking it asks the vendor for the crab red-packet config. A
 * CrabRewardEvent restarts the cycle, so the cooldown counts again from zero.
 */
using System.Collections;
using DG.Tweening;
using Framework;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game
{
    public class GameFXCrab : GameFXBase
    {
        [SerializeField]
        private SkeletonGraphic _spinAnim;
        [SerializeField]
        private Button _btn;
        [SerializeField]
        private Transform[] _paths;

        private float _cooldownTime;
        private float _moveTime;
        private Vector3[] _pathList;

        public override void Init()
        {
            _btn.onClick.AddListener(OnClicked);
            // Default 20 s cooldown and 25 s walk, used until Show supplies other values.
            _cooldownTime = 20;
            _moveTime = 25;
            _pathList = new Vector3[_paths.Length];
            for (var i = 0; i < _paths.Length; i++)
            {
                // Waypoints are captured as world positions here. Moving the _paths transforms
                // later does not change the route.
                _pathList[i] = _paths[i].position;
            }

            GameSystem._eventManager.AddListener<CrabRewardEventArgs>(OnCrabRewardEvent);
        }

        /// <summary>
        /// Stops nothing itself. OnCrabRewardEvent stops the named coroutine and the path tween
        /// before calling this.
        /// </summary>
        public void Show(float moveTime, float cooldownTime)
        {
            _moveTime = moveTime;
            _cooldownTime = cooldownTime;
            Active = true;
            // Started by name so that StopCoroutine("OnCrabMoving") can stop it.
            StartCoroutine("OnCrabMoving");
        }

        private IEnumerator OnCrabMoving()
        {
            _spinAnim.gameObject.SetActive(false);  
            // The loop re-checks activeSelf only between cycles, after each wait ends.
            while (gameObject.activeSelf)
            {
                yield return new WaitForSeconds(_cooldownTime);
                _spinAnim.gameObject.SetActive(true);
                _spinAnim.transform.position = _pathList[0];
                _spinAnim.transform.DOPath(_pathList, _moveTime, PathType.CatmullRom)
                    .SetEase(Ease.Linear).OnComplete(() =>
                    {
                        _spinAnim.gameObject.SetActive(false);  
                    });
                // Waits the walk time as well, so the next cooldown begins only once the path
                // tween has finished.
                yield return new WaitForSeconds(_moveTime);
            }
        }

        private void OnClicked()
        {
            GameSystem._Vendor.GetRedPacketConfig(RedPacketType.Crab);
        }

        private void OnCrabRewardEvent(object obj, IEventArgs args)
        {
            StopCoroutine("OnCrabMoving");
            _spinAnim.transform.DOKill();
            // Restarts with the same times, so the crab hides and waits a full cooldown again.
            Show(_moveTime, _cooldownTime);
        }
    }
}
