/*
 * Extension overloads that play, queue or cross-fade an Animation from an AnimationClip by passing
 * the clip's name to the string-based methods, doing nothing when either argument is null.
 */
using UnityEngine;

public static class AnimationExtensions
{
    public static void Play(this Animation i_Animation, AnimationClip i_AnimationClip)
    {
        if (i_Animation != null && i_AnimationClip != null)
        {
            // The name lookup only finds a clip already added to this Animation under that name.
            i_Animation.Play(i_AnimationClip.name);
        }
    }

    public static void PlayQueued(this Animation i_Animation, AnimationClip i_AnimationClip)
    {
        if (i_Animation != null && i_AnimationClip != null)
        {
            i_Animation.PlayQueued(i_AnimationClip.name);
        }
    }

    public static void CrossFade(this Animation i_Animation, AnimationClip i_AnimationClip, float i_FadeLength)
    {
        if (i_Animation != null && i_AnimationClip != null)
        {
            i_Animation.CrossFade(i_AnimationClip.name, i_FadeLength);
        }
    }
}
