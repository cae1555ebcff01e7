/*
 * Runs the six-card reward reveal. Awake reads the result codes and gold amounts from
 * MonsterCommonModel and calls monsterReward. When monsterReward answers, the reward is taken out
 * of the displayed gold, the window slides in, and doStart flips the six JoyCCard cards with
 * staggered delays. Each reveal event updates the running count text. The all-finish event shows
 * the reward, slides the window up after 2 s, adds the gold back, refreshes user info and closes
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Collections.Generic;
using DG.Tweening;
using Monster;

namespace Monster
{
	public class JoyCView : View {
		public GameObject allWindow;
		public GameObject rewardEffect;
		public Text rewardGoldText;
        public Text currTimerText;
		public List<JoyCCard> cardList;
        public Text rateText;

		private bool isRuning;
		private string result;
		private long resultGold;
        private float downY;
		private long realGold;
        private float delayTime = 1f;
        private float upY = 900f;
        private float onceDelayBaseTime = 0.1f;
        private int timer;

		public JoyCView()
		{
		}

		void Awake()
		{
			base.Awake();
			// The shown and credited amounts are separate: resultGold only fills the label, while
			// realGold moves VirtualAddGold.
			resultGold = Model<MonsterCommonModel>.Self.REWARD_VIEW_GOLD;
			// A comma-separated list of card codes, one per card; doStart needs at least six.
			result = Model<MonsterCommonModel>.Self.MINIGAME_RESULT;
            realGold = Model<MonsterCommonModel>.Self.REWARD_REAL_GOLD;

            initEvent();
            delayTime = 1f;
            isRuning = true;
        }

        void initEvent()
        {
            // These listeners are global and are removed in OnDestroy, so a destroyed view
            // receives no later card events.
            NewGameEventManager.AddEventListener("fanpai_once_finish", fanpai_once_finish);
            NewGameEventManager.AddEventListener("fanpai_all_finish", fanpai_all_finish);

            Model<MonsterCommonModel>.Self.monsterReward(Model<MonsterCommonModel>.Self.currCommonType,null,0,delegate {
                // The reward is held back from VirtualAddGold during the reveal and added back in
                // fanpai_all_finish, so the visible total includes it only after the cards finish.
                Model<MonsterCommonModel>.Self.VirtualAddGold -= realGold;

                Sequence s = DOTween.Sequence();
                // The window slides in over 0.8 s to local y downY before the first card turns.
                s.Append(allWindow.transform.DOLocalMove(new Vector3(0, downY, 0), 0.8f));
                s.AppendCallback(delegate ()
                {
                    doStart();
                });
            },0,false);
        }

		void OnDestroy()
		{
			NewGameEventManager.RemoveEventListner("fanpai_once_finish", fanpai_once_finish);
			NewGameEventManager.RemoveEventListner("fanpai_all_finish", fanpai_all_finish);
		}

        void fanpai_all_finish(object obj)
        {
            rewardEffect.SetActive(true);
            rewardGoldText.text = resultGold + "";

            Sequence s = DOTween.Sequence();
            // The reward stays on screen for 2 s, then the window moves up to y 900 over 0.8 s.
            s.Append(allWindow.transform.DOLocalMove(new Vector3(0, upY, 0), 0.8f).SetDelay(2f));
            s.AppendCallback(delegate ()
            {
                Model<MonsterCommonModel>.Self.VirtualAddGold += realGold;
                FrameWork.Core.EventManager.dispatchEvent(EventID.USER_INFO_UPDATE, new object[0]);

                delayTime = 1f;
                isRuning = false;
                // Destroy takes effect at the end of the frame, so the closeModule event below is
                // still sent.
                Destroy(this.gameObject);
                sendEvent((object)E_Cmd.closeModule, new object[] { Singleton<UIManager>.Self.CurWin });
            });

        }
        //翻牌次数控制
        void fanpai_once_finish(object obj)
        {
            string str = (string)obj;
            // Code 101 leaves the count unchanged. Code 102 doubles it, or sets it to 2 when it is
            // 0. Any other code must be an integer and is added. For example, codes 3, 102, 5 give
            // 3, 6, 11.
            switch (str)
            {
                case "101":
                    break;
                case "102":
                    if (timer == 0)
                    {
                        timer = 2;
                    }
                    else
                    {
                        timer *= 2;
                    }
                    break;
                default:
                    timer += int.Parse(str);
                    break;
            }
            currTimerText.text = timer + "";
            rateText.text = timer + "";
        }

        void doStart()
        {
            float totalTimer = 0;
            string[] cardSequence = result.Split(',');
            int idx = 0;
            // Delays are 0.25 s apart. A non-last card finishes 0.2 s after its delay, and the
            // last finishes 0.4 s after 1.5 s. Reveals, and so the running count, therefore follow
            // card order.
            cardList[0].showResultAction(cardSequence[0], 0.25f, false);
            cardList[1].showResultAction(cardSequence[1], 0.5f, false);
            cardList[2].showResultAction(cardSequence[2], 0.75f, false);
            cardList[3].showResultAction(cardSequence[3], 1f, false);
            cardList[4].showResultAction(cardSequence[4], 1.25f, false);
            cardList[5].showResultAction(cardSequence[5], 1.5f, true);
        }

        void ResultFinish()
        {
        }

        void FixedUpdate()
        {
            if (delayTime > 0)
            {
                delayTime -= Time.deltaTime;
            }
            else
            {
                if (!isRuning)
                {
                    isRuning = true;
                }
            }
        }
    }
}
