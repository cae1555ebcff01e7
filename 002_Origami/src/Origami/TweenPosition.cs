/*
 * Moves this transform's local position from _from to _to, with the progress shaped by a curve.
 * Awake caches the transform in _t and starts the Loop and PingPong styles at once. The Once style
 * waits for Play.
 */
using UnityEngine;

namespace Origami
{
    //Position动画
    public class TweenPosition : Tween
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

            // The elapsed fraction of _duration goes through the curve. The default curve is
            // linear, so halfway from zero to (2,0,0) gives (1,0,0).
            float _percent = _animationCurve.Evaluate(_process / _duration);

            Vector3 _state = _from + (_to - _from) * _percent;
            _t.localPosition = _state;


        }
    }
}
