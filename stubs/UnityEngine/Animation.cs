// Stand-in for the Unity engine's animation: Animator and Animation keep the state that is played,
// and its speed; nothing is animated. Clips come from the (blank) controller.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller = new RuntimeAnimatorController();
        [SerializeField] float m_Speed = 1f;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        [NonSerialized] string state = "";

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        /// <summary>Nothing is animated, so there is nothing to step.</summary>
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
        /// <summary>The clip of the current state: the controller's clip of that name, or a blank one.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = m_Controller?.animationClips.FirstOrDefault(c => c.name == state) ?? new AnimationClip { name = state };
            return new[] { new AnimatorClipInfo(clip) };
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string name) { return this.name == name; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] string playing;
        public bool Play(string animation) { playing = animation; return true; }
    }
}
