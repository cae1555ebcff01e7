/*
 * Loops a frame animation on an Image, loading the next sprite from frameUrls every frameTime
 * seconds of unscaled time, so it keeps running when Time.timeScale is 0. IsPause holds the
 * current frame.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class FrameAnim : MonoBehaviour
    {
        public bool IsPause { get; set; }
        public string[] frameUrls;
        public float frameTime = 0.1f;

        public Image img;
        private float _time;
        private int _index;
        

        void Awake()
        {
            if (img == null)
            {
                img = this.Get<Image>();    
            }
        }

        void Update()
        {
            if (IsPause)
            {
                return;
            }

            if (img == null)
            {
                return;
            }

            if (frameUrls.Length <= 0)
            {
                return;
            }
            if (_time >= frameTime)
            {
                _time = 0;
                // The index advances before loading, so the first switch shows frame 1 and frame 0
                // comes only after wrapping: with three URLs the order is 1, 2, 0, 1.
                _index++;
                if (_index >= frameUrls.Length)
                {
                    _index = 0;
                }

                Singleton<ResManager>.Self.loadSprite(frameUrls[_index],(sp) =>
                {
                    img.sprite = sp;
                });
            }

            _time += Time.unscaledDeltaTime;
        }
    }
}
