/*
 * Drives tweens and a VectorLineEx through PlayerLoop frames of a fixed 0.1 s step and checks the
 * values they write at set times. Each test builds its GameObjects in code, runs a number of
 * frames, then asserts the interpolated positions, scales, angles, colours and alpha, along with
 * end callbacks and cleanup.
 */
using System.Collections.Generic;
using Monster;
using Origami;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

namespace Monster.Tests
{
    public class TweenTests : EngineTest
    {
        /// <summary>
        /// Every frame advances time by 0.1 s, so the frame counts below are seconds times ten.
        /// </summary>
        public TweenTests() { PlayerLoop.FrameStep = 0.1f; }

        [Fact]
        public void Once_tweens_animate_after_their_delay_and_end()
        {
            // Tangents of 1 make this curve linear on 0..1, so each value moves in step with its
            // elapsed fraction.
            var linear = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
            var box = new GameObject("box");
            var label = new GameObject("label");
            label.transform.SetParent(box.transform);
            var labelImage = label.AddComponent<Image>();
            var fade = new GameObject("fade");
            var fadeImage = fade.AddComponent<Image>();
            int ended = 0;

            AnimMono.PlayPos(box, Vector3.zero, new Vector3(2f, 0f, 0f), 1f, linear, () => ended++, 0.3f);
            AnimMono.PlayAlpha(fade, 1f, 0f, 1f, linear);
            var scale = box.AddComponent<TweenScale>();
            var turn = box.AddComponent<TweenRotation>();
            turn._to = new Vector3(0f, 0f, 90f);
            var colour = box.AddComponent<TweenColor>();
            colour._to = new Color(0f, 0f, 1f, 1f);
            foreach (Tween t in new Tween[] { scale, turn, colour })
            {
                t.Reset(true);
                t.Play(true);
            }

            // At 0.3 s the position tween is still inside its 0.3 s delay, while the undelayed
            // fade has reached 1 - 0.3 = 0.7.
            PlayerLoop.RunFrames(3);
            Assert.Equal(0f, box.transform.localPosition.x, 3);
            Assert.Equal(0.7f, fadeImage.color.a, 3);
            // At 0.8 s the position tween is 0.5 s past its delay, so x = 2 × 0.5 = 1; the
            // undelayed tweens are 0.8 through, giving 90 × 0.8 = 72 and red 1 → 0.2 on the child
            // Image.
            PlayerLoop.RunFrames(5);
            Assert.Equal(1f, box.transform.localPosition.x, 3);
            Assert.Equal(0.8f, box.transform.localScale.y, 3);
            Assert.Equal(72f, box.transform.localEulerAngles.z, 2);
            Assert.Equal(0.2f, labelImage.color.r, 3);
            Assert.Equal(0, ended);

            // By 1.8 s every tween has ended: the callback has run once, and the TweenPosition
            // that PlayPos added has been removed.
            PlayerLoop.RunFrames(10);
            Assert.Equal(2f, box.transform.localPosition.x, 3);
            Assert.Equal(1, ended);
            Assert.Null(box.GetComponent<TweenPosition>());
            Assert.Equal(0f, fadeImage.color.a, 3);
        }

        [Fact]
        public void Loop_and_ping_pong_start_by_themselves_in_Awake()
        {
            var box = new GameObject("box");
            // The tweens are added while the object is inactive, so they start on activation
            // without any Play call.
            box.SetActive(false);
            var loop = box.AddComponent<TweenPosition>();
            loop._playStyle = PlayStyle.Loop;
            loop._to = new Vector3(2f, 0f, 0f);
            var pingPong = box.AddComponent<TweenScale>();
            pingPong._playStyle = PlayStyle.PingPong;

            box.SetActive(true);
            // At 1.3 s the loop has restarted and is 0.3 of the way to 2, giving 0.6; the
            // ping-pong is 0.3 into its return leg, giving 0.7.
            PlayerLoop.RunFrames(13);

            Assert.Equal(0.6f, box.transform.localPosition.x, 3);
            Assert.Equal(0.7f, box.transform.localScale.x, 3);
        }

        [Fact]
        public void VectorLineEx_builds_its_line_and_DestroyLine_releases_it()
        {
            var points = new List<Vector2> { new Vector2(0f, 0f), new Vector2(4f, 3f) };
            var ex = new VectorLineEx("curve", points, null, 3f, LineType.Continuous, Joins.Weld);
            Assert.NotNull(ex.line);
            Assert.Equal(3f, ex.line.lineWidth);

            // Once the line is released, the field is left null.
            ex.DestroyLine();
            Assert.Null(ex.line);
        }
    }
}
