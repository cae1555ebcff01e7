/*
 * Each update sets the alpha of every active Graphic on this object and its children to a value
 * eased by the curve from _from to _to.
 */
using UnityEngine;
namespace Origami
{
    //透明动画: the alpha of every UI.Graphic under the object goes from _from to _to
    public class TweenAlpha : Tween
    {
        public float _from = 1f;
        public float _to = 1f;

        /// <summary>
        /// The two keys join with tangents of 1 on both sides, so the default curve is a straight
        /// line from 0 to 1.
        /// </summary>
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        public override void UpdateState()
        {
            base.UpdateState();
            // With _from 1 and _to 0 and half the duration gone, the default curve gives 0.5, so
            // the alpha is 0.5.
            float _alpha = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
            foreach (var _g in transform.GetComponentsInChildren<UnityEngine.UI.Graphic>())
            {
                // Color is a struct, so it is read, changed and written back; only alpha changes.
                Color _color = _g.color;
                _color.a = _alpha;
                _g.color = _color;
            }
        }
    }
}
