/*
 * Copies one of several serialized animation clip sets onto a running character. The index is
 * checked against the array first. A null array or an out-of-range index only logs an error and
 * leaves the character unchanged.
 */
using UnityEngine;
using System;


public class ChangeAnimationSetsForRunningCharacter : MonoBehaviour
{
    public RunningCharacterAnimationSet[] animationSets;
    
    public void SetupAnimatonSet(RunningCharacter target, int index)
    {
        if(animationSets == null)
        {
            Logger.Error("Tried to change animation set for "+target.name+" but animationset is null!!", false);
            return;
        }
        // Valid indices run from 0 to Length - 1, so with two sets an index of 2 is rejected.
        if(index < 0 || index >= animationSets.Length)
        {
            Logger.Error("Tried to change animation set for "+target.name+" but animationset index was out of bounds!!", false);
            return;
        }
        
        RunningCharacterAnimationSet set = animationSets[index];
        target.walkAnimation = set.walkAnimation;
        target.landingAnimation = set.landingAnimation;
        target.firstJumpAnimation = set.firstJumpAnimation;
        target.secondJumpAnimation = set.secondJumpAnimation;
        target.attackAnimation = set.attackAnimation;
    }
    
    [Serializable]
    public class RunningCharacterAnimationSet
    {
        public AnimationClip walkAnimation;
        public AnimationClip landingAnimation;
        public AnimationClip firstJumpAnimation;
        public AnimationClip secondJumpAnimation;
        public AnimationClip attackAnimation;
    }
}
