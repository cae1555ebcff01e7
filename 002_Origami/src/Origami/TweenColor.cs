/*
 * Animates the colour of every UI Graphic on this object and its children by blending from _from
 * to _to along a curve. The component list is gathered in Awake for Once, in every Play call, or
 * in Reset if it is still empty. UpdateState then walks that list on each step.
 */
using UnityEngine;
namespace Origami
{
    //颜色动画
    public class TweenColor : Tween
    {
        public Color _from = new Color(1f, 1f, 1f, 1f);
        public Color _to = new Color(1f, 1f, 1f, 1f);

        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        /// <summary>
        /// Filled by Awake (Once style), Play or Reset. UpdateState reads it with no null check, so
        /// one of them must run first. Play fetches it again each time, so children added later are
        /// picked up on the next Play.
        /// </summary>
        private Component[] _allChildComponent;
        public void Awake()
        {
            switch (_playStyle)
            {
                case PlayStyle.Once:
                    _allChildComponent = transform.GetComponentsInChildren<Component>();
                    break;
                case PlayStyle.Loop:
                    Play(true);
                    break;
                case PlayStyle.PingPong:
                    Play(true);
                    break;

            }

        }
        public override void Play(bool isForward)
        {
            _allChildComponent = transform.GetComponentsInChildren<Component>();
            base.Play(isForward);
        }
        public override void Reset(bool isForward)
        {
            if (_allChildComponent == null)
            {
                _allChildComponent = transform.GetComponentsInChildren<Component>();
            }
            base.Reset(isForward);
        }
        public override void UpdateState()
        {
            base.UpdateState();
            int index = 0;
            Component t;

            while (index < _allChildComponent.Length)
            {
                t = _allChildComponent[index];
                if (t is UnityEngine.UI.Graphic)
                {
                    UnityEngine.UI.Graphic _g = t as UnityEngine.UI.Graphic;
                    _color = _g.color;
                    // Every channel, alpha included, is blended by the same curve value, so all
                    // Graphics get one colour. For example, from white to (1,1,1,0) at a curve
                    // value of 0.5 gives an alpha of 0.5.
                    _color = _from + (_to - _from) * (_animationCurve.Evaluate(_process / _duration));
                    _g.color = _color;
                }
                index++;
            }
        }

        Color _color;
    }


}
