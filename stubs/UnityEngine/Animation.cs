// Stand-in for the Unity engine's animation: Animator and Animation keep the state that is played,
// and its speed; nothing is drawn. Clips come from the controller: the player loop steps the current
// state's clip and sends the clip's events to the object as they pass.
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
        [NonSerialized] float stateTime;
        [NonSerialized] int plays;
        [NonSerialized] bool entered;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

        /// <summary>Without a time the state goes on if it is the one playing.</summary>
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime)) { if (state == stateName) return; normalizedTime = 0f; }
            state = stateName;
            stateTime = normalizedTime * Clip().length;
            entered = true;
            plays++;
        }

        AnimationClip Clip() { return m_Controller?.animationClips.FirstOrDefault(c => c != null && c.name == state) ?? new AnimationClip { name = state }; }

        /// <summary>Steps the current state's clip by deltaTime times speed and sends the events it passes
        /// (a clip loops; one of no length sends its events once when its state is entered). An event that
        /// plays another state ends the step.</summary>
        public void Update(float deltaTime)
        {
            float step = deltaTime * m_Speed;
            if (step <= 0f) return;
            AnimationClip clip = Clip();
            float from = stateTime, to = stateTime + step;
            bool first = entered;
            entered = false;
            int play = plays;
            if (clip.length > 0f || first)
                foreach (AnimationEvent e in clip.events)
                    if ((first ? e.time >= from : e.time > from) && (e.time <= to || clip.length <= 0f))
                    {
                        gameObject.SendMessage(e.functionName);
                        if (plays != play || _destroyed) return;
                    }
            stateTime = clip.length > 0f && to >= clip.length ? to - clip.length : to;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
        /// <summary>The clip of the current state: the controller's clip of that name, or a blank one.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new[] { new AnimatorClipInfo(Clip()) }; }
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
