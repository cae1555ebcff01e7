/*
 * One card of the flip game. showResultAction plays a sound, hides the card face, turns the card
 * edge-on around Y after a delay, then reveals the result code in a callback and reports it with
 * fanpai_once_finish. The card marked last turns with a double wobble instead. After the last
 * card's reveal, a one-second countdown in FixedUpdate sends fanpai_all_finish once.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;
using Monster;

namespace Monster
{
	public class JoyCCard : MonoBehaviour {
		public Text descText;
		public Image eggImage;
		public Image mask;
		private bool _isLast;
		private bool isAllFInish;
		private bool isShow;
		private float showTime = 1f;
        private float delayFinishTime = 1f;
        void Awake()
		{
			// true means no countdown is pending.
			isShow = true;
		}

		public void clearViewData()
		{
			descText.gameObject.SetActive(false);
			eggImage.gameObject.SetActive(false);
			mask.gameObject.SetActive(true);
		}

		public void showResultAction(string str, float delayTime, bool isLast = false)
		{
			Singleton<AudioManager>.Self.playSound(E_SoundId.fanpai);
			clearViewData();

			float x = 90f;
			float d = 0.2f;
			Sequence s = DOTween.Sequence();
			if(isLast){
                // The last card makes four half-length turns of 0.1 s instead of one 0.2 s turn;
                // the delay applies before the first turn.
                s.Append(this.transform.DORotate(new Vector3(0, x, 0), d / 2f).SetDelay(delayTime));
                s.Append(this.transform.DORotate(new Vector3(0, 0f, 0), d / 2f));
                s.Append(this.transform.DORotate(new Vector3(0, x, 0), d / 2f));
                s.Append(this.transform.DORotate(new Vector3(0, 0f, 0), d / 2f));
            }else{
                s.Append(this.transform.DORotate(new Vector3(0, x, 0), d).SetDelay(delayTime));
            }
			s.AppendCallback(()=>{
				this.mask.gameObject.SetActive(false);
                // Code 101 shows the egg image, 102 shows x2, and any other code is shown as
                // +code.
                switch (str)
                {
                    case "101":
                        eggImage.gameObject.SetActive(true);
                        break;
                    case "102":
                        descText.text = "x2";
                        descText.gameObject.SetActive(true);
                        break;
                    default:
                        descText.text = "+" + str;
                        descText.gameObject.SetActive(true);
                        break;
                }
                // The card snaps back to face-on almost at once, now showing its face.
                this.transform.DORotate(new Vector3(0, 0f, 0), 0.01f);
                NewGameEventManager.DispatchEvent ("fanpai_once_finish", str);
                if (isLast)
                {
                    isAllFInish = true;
                    showTime = 1f;
                    // Starts the one-second wait before the all-finish event.
                    isShow = false;
                }
            }
			);
        }

		void FixedUpdate () {
			if(!isShow){
				// Time.deltaTime inside FixedUpdate returns the fixed step, so this counts about
				// one second of game time.
				showTime -= Time.deltaTime;
				if(showTime<=0)
				{
					isShow = true;
					fanpaiFInish();
				}
			}
		}

		void fanpaiFInish(){
			NewGameEventManager.DispatchEvent ("fanpai_all_finish", null);
		}
	}
}
