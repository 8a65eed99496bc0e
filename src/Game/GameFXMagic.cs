/*
 * A projectile effect. JumpTo moves it from one point to another while leaving fading trail
 * copies. On arrival it calls onHit, stops the trails, plays the blast, and floats a level-up
 * image up while it fades. It then runs OnComplete and releases itself. Each trail image is moved
 * onto the parent and loops a 0.4 s shrink-and-fade until stopped. StopTrails puts the trail
 * images back under this object, and OnRelease kills every tween and coroutine so a pooled
 * instance starts clean.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameFXMagic : GameFXBase
    {
        [SerializeField]
        private Transform _item;
        [SerializeField]
        private AnimationCurve _curve;
        [SerializeField]
        private Image[] _shadows;
        [SerializeField]
        private GameAnimFXBase _blast;
        [SerializeField]
        private Image _levelupImage;

        public int id;
        public Node node;

        public override void Init()
        {
            base.Init();
            id = 0;
        }

        public void JumpTo(Vector3 from, Vector3 to, System.Action onHit, System.Action onComplete)        {
            OnComplete = onComplete;
            Active = true;
            _blast.Active = false;
            transform.position = from;
            StartCoroutine("StartTrails");

            _levelupImage.gameObject.SetActive(false);
            _item.gameObject.SetActive(true);
            // Takes 0.2 s per world unit, so a distance of 5 takes 1 s.
            var duration = 0.2f * Vector3.Distance(from, to);
            // X moves linearly while Y uses _curve as its ease. These two separate tweens of equal
            // length shape the arc.
            transform.DOMoveX(to.x, duration).SetEase(Ease.Linear);
            transform.DOMoveY(to.y, duration).SetEase(_curve).OnComplete(() =>
            {
                onHit?.Invoke();
                StopTrails();
                _item.gameObject.SetActive(false);
                _levelupImage.transform.localPosition = new Vector3(0, 0, 0);
                _levelupImage.color = new Color(1, 1, 1, 1f);
                // The empty callback is fine because the blast hides itself on its own "Over"
                // event.
                _blast.Show(() =>
                {

                });
                var duration2 = 1f;
                _levelupImage.gameObject.SetActive(true);
                _levelupImage.transform.DOLocalMoveY(50, duration2);
                _levelupImage.DOFade(0, duration2).OnComplete(() =>
                {
                    OnComplete?.Invoke();
                    OnRelease();
                });
            });
        }

        IEnumerator StartTrails()
        {
            var interval = 0.1f;
            for (var i = 0; i < _shadows.Length; i++)
            {
                var shadow = _shadows[i];
                // The trail is moved onto the parent and placed first in sibling order, so it
                // draws behind and does not follow the moving effect.
                shadow.transform.parent = transform.parent;
                shadow.transform.SetSiblingIndex(0);
                shadow.gameObject.SetActive(true);
                OneTrailStart(shadow);
                // Starts one more trail every 0.1 s, so copies come out staggered.
                yield return new WaitForSeconds(interval);
            }
        }

        void StopTrails()
        {
            StopCoroutine("StartTrails");
            foreach (var item in _shadows)
            {
                OneTrailStop(item);
            }
        }

        void OneTrailStart(Image img)
        {
            var time = 0.4f;
            var scale1 = 1.2f;
            var scale2 = 1f;
            // Each loop restarts at the effect's current position, with scale 1.2 going to 1 and
            // alpha 0.6 going to 0 over 0.4 s.
            img.transform.position = transform.position;
            img.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
            img.transform.localScale = Vector3.one * scale1;
            img.transform.DOScale(scale2, time);
            img.DOFade(0f, time).OnComplete(() =>
            {
                // Restarts itself after each fade. Only OneTrailStop's DOKill on the image ends
                // this cycle.
                OneTrailStart(img);
            });
        }

        void OneTrailStop(Image img)
        {
            img.DOKill();
            // Puts the trail back under this object so it goes into the pool with the effect.
            img.transform.parent = transform;
            img.gameObject.SetActive(false);
        }

        public override void OnRelease()
        {
            // The base call hides the effect and returns it to the pool before the blast is
            // released and the tweens are killed.
            base.OnRelease();
            _blast.OnRelease();
            _item.DOKill();
            _item.transform.DOKill();
            transform.DOKill();
            StopTrails();
            StopAllCoroutines();
        }

    }
}
