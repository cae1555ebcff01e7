/*
 * Turns this transform's local Euler angles from _from to _to, with the progress shaped by a
 * curve. Awake caches the transform in _t and starts the Loop and PingPong styles at once. The
 * Once style waits for Play.
 */
using UnityEngine;

namespace Origami
{
    //Rotation动画
    public class TweenRotation : Tween
    {

        public Vector3 _from = Vector3.zero;
        public Vector3 _to = Vector3.zero;

        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        public void Awake()
        {
            _t = transform;
            switch (_playStyle)
            {
                case PlayStyle.Once:
                    break;
                case PlayStyle.Loop:
                    Play(true);
                    break;
                case PlayStyle.PingPong:
                    Play(true);
                    break;

            }

        }

        public override void UpdateState()
        {
            base.UpdateState();

            float _percent = _animationCurve.Evaluate(_process / _duration);

            // Each angle component is blended on its own rather than by the shortest path. From
            // (0,0,0) to (0,360,0), halfway gives 180, which makes a full turn.
            Vector3 _state = _from + (_to - _from) * _percent;
            _t.localEulerAngles = _state;


        }
    }
}
