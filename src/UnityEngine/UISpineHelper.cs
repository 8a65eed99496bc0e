/*
 * Lets an animation event play a Spine animation on the attached SkeletonGraphic: the event's
 * string names the animation, and an int of 1 makes it loop.
 */
using Game;
using Spine.Unity;
using UnityEngine;

namespace UnityEngine
{
    public class UISpineHelper : MonoBehaviour
    {
        [SerializeField]
        SkeletonGraphic _skeletonGraphic;

        public void PlayAnim(AnimationEvent animationEvent)
        {
            string animationState = animationEvent.stringParameter;
            int isLoop = animationEvent.intParameter;
            _skeletonGraphic.PlayAnim(animationState, null, isLoop == 1);
        }
    }
}
