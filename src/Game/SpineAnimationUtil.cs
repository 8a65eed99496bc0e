/*
 * Extension methods that start or clear an animation on a SkeletonGraphic track.
 */
using Spine.Unity;
using System;

namespace Game
{
    public static class SpineAnimationUtil
    {
        public static void PlayAnim(this SkeletonGraphic target, string animName, Action callback = null, bool isLoop = false, int trackIndex = 0)
        {
            if (target != null)
            {
                var entry = target.AnimationState.SetAnimation(trackIndex, animName, isLoop);
                Spine.AnimationState.TrackEntryDelegate endCallback = null;
                // The handler removes itself after its first run, so a looping animation calls
                // back only once, when its first cycle completes; with a null target the callback
                // never runs.
                endCallback = (e) =>
                {
                    callback?.Invoke();
                    e.Complete -= endCallback;
                };

                entry.Complete += endCallback;
            }
        }

        public static void StopAnim(this SkeletonGraphic target, int trackIndex = 0, float mixDuration = 0.0f)
        {
            target.AnimationState.SetEmptyAnimation(trackIndex, mixDuration);
        }
    }
}
