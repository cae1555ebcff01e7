/*
 * Drives a frame-by-frame animation: Play arms a direction and a delay, each Update spends the
 * delay, advances _process by the frame time, wraps or stops it at either end according to
 * _playStyle, and then lets the subclass draw through UpdateState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Origami
{
    public enum PlayStyle
    {
        Once,
        Loop,
        PingPong
    }

    //动画基类: _process runs from 0 to _duration after _delay; subclasses draw the state in UpdateState
    public class Tween : MonoBehaviour
    {
        public PlayStyle _playStyle = PlayStyle.Once;
        public float _duration = 1f;
        public float _delay = 0f;
        public float _process = 0f;

        protected Transform _t;

        private bool _playing = false;
        private bool _forward = true;
        private float _delayLeft = 0f;
        private readonly List<Action> _onTweenEnd = new List<Action>();

        public void AddOnTweenEnd(Action onEnd)
        {
            _onTweenEnd.Add(onEnd);
        }

        /// <summary>
        /// Leaves _process where it is, so the tween restarts from an end only if Reset ran first.
        /// </summary>
        public virtual void Play(bool isForward)
        {
            _forward = isForward;
            _delayLeft = _delay;
            _playing = true;
        }

        public virtual void Reset(bool isForward)
        {
            _t = transform; // a tween added to an inactive object has not run Awake, and its state may be drawn at once
            _forward = isForward;
            _process = isForward ? 0f : _duration;
            _playing = false;
        }

        public virtual void UpdateState()
        {
        }

        void Update()
        {
            if (!_playing)
            {
                return;
            }
            float dt = Time.deltaTime;
            if (_delayLeft > 0f)
            {
                _delayLeft -= dt;
                if (_delayLeft > 0f)
                {
                    return;
                }
                // A frame that overruns the delay spends only the excess: with 0.05 left and dt
                // 0.2, _delayLeft reaches -0.15 and 0.15 moves _process.
                dt = -_delayLeft;
                _delayLeft = 0f;
            }

            _process += _forward ? dt : -dt;
            bool ended = false;
            if (_process >= _duration || _process <= 0f)
            {
                switch (_playStyle)
                {
                    // Once clamps to the end it reached, and it is the only style that stops and
                    // fires the end callbacks.
                    case PlayStyle.Once:
                        _process = Mathf.Clamp(_process, 0f, _duration);
                        _playing = false;
                        ended = true;
                        break;
                    case PlayStyle.Loop:
                        _process = _forward ? _process - _duration : _process + _duration;
                        break;
                    case PlayStyle.PingPong:
                        // PingPong reflects the overshoot and turns round: going forward, 1.2 with
                        // _duration 1 becomes 0.8; going backward, -0.1 becomes 0.1.
                        _process = _forward ? 2f * _duration - _process : -_process;
                        _forward = !_forward;
                        break;
                }
            }
            UpdateState();

            if (ended)
            {
                // Runs over a copy, so a callback that adds another callback does not break the
                // loop.
                foreach (var onEnd in _onTweenEnd.ToArray())
                {
                    onEnd();
                }
            }
        }
    }
}
