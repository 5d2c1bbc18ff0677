// Stand-in for the DragonBones runtime: an armature plays its animations by name, each lasting the
// time that the scene gives it, and prints what it plays.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : Component
    {
        public Dictionary<string, float> lengths; // seconds of one play of each animation
        public readonly Animation animation;
        public UnityArmatureComponent() { animation = new Animation(this); }
    }

    public class Animation
    {
        readonly UnityArmatureComponent armature;
        public AnimationState lastAnimationState;
        public Animation(UnityArmatureComponent armature) { this.armature = armature; }
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            Debug.Log(armature.name + " plays " + animationName + (playTimes == 1 ? " once" : ""));
            return lastAnimationState = new AnimationState { totalTime = armature.lengths[animationName] };
        }
        public void Stop() => Debug.Log(armature.name + " stands still");
    }

    public class AnimationState { public float totalTime; }
}
