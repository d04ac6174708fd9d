using Spine.Unity;
using UnityEngine;

/// <summary>The hero's link to its Spine skeleton (on this object or a child): plays animations and pauses them.</summary>
public class AnimationBridge : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    private float timeScale = 1f;

    public SkeletonAnimation SkeletonAnimation
    {
        get
        {
            if (skeletonAnimation == null)
            {
                skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            }
            return skeletonAnimation;
        }
    }

    public void Play(string animationName, bool loop)
    {
        if (SkeletonAnimation.AnimationName != animationName)
        {
            SkeletonAnimation.loop = loop;
            SkeletonAnimation.AnimationName = animationName;
        }
    }

    public void SetPaused(bool paused)
    {
        timeScale = paused ? 0f : 1f;
        SetTimeScale();
    }

    /// <summary>Applies the kept time scale to the skeleton again (after the object was re-activated).</summary>
    public void SetTimeScale()
    {
        SkeletonAnimation.timeScale = timeScale;
    }
}
