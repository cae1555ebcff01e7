/*
 * The lucky-variant four-card pick view, the same flow as GodRewardView but backed by
 * UserLuckyGodFirstRewardResultModel and UserLuckyGodNextRewardModel. It registers the same event
 * names. showRewardInfoView resets the cards and shows the gold amount. GAME_GOD_GET_REWARD ends
 * the first reward and closes the view. GAME_GOD_GET_NEXT_REWARD with an index from 1 to 4
 * requests the next reward, flips that card and closes the view a second later. Each exit
 * dispatches GAME_GOD_SHOW_NEXT_REWARD_RESULT with 1 after a flipped card and 0 otherwise.
 */
using UnityEngine;
using System.Collections;
using FrameWork;
using FrameWork.Core;
using System.Collections.Generic;
using Monster;
using UnityEngine.UI;
using AppSettings;

public class LuckyGodRewardView : View
{
    public Text rewardViewGold;
    public GodCardItem card1;
    public GodCardItem card2;
    public GodCardItem card3;
    public GodCardItem card4;
    private bool isGotoNextReward = false;
    List<GodCardItem> cardList = new List<GodCardItem>();

    /// <summary>
    /// Only the first pick after each showRewardInfoView is handled, because only that call clears
    /// this flag.
    /// </summary>
    private bool isChoose = false;
    // Use this for initialization
    void Start()
    {
        initEvent();
        initComponents();
    }

    /// <summary>
    /// The order card1 to card4 matches indices 1–4 in GAME_GOD_GET_NEXT_REWARD. All four fields
    /// must be set, since resetAllCard calls each one.
    /// </summary>
    private void initComponents()
    {
        cardList.Add(card1);
        cardList.Add(card2);
        cardList.Add(card3);
        cardList.Add(card4);
    }

    public void showRewardInfoView(long rewardGold)
    {
        isChoose = false;
        resetAllCard();
        gameObject.SetActive(true);
        rewardViewGold.text = rewardGold + "";
    }

    void resetAllCard()
    {

        curr_card = null;
        isGotoNextReward = false;
        foreach (GodCardItem card in cardList)
        {
            card.resetCard();
        }
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        // Removes the handlers added in initEvent, so that no message reaches this view after it
        // is destroyed.
        EventManager.removeAction("GAME_GOD_GET_REWARD", GAME_GOD_GET_REWARD);
        EventManager.removeAction("GAME_GOD_GET_NEXT_REWARD", GAME_GOD_GET_NEXT_REWARD);
    }

    private void initEvent()
    {
        EventManager.addAction("GAME_GOD_GET_REWARD", GAME_GOD_GET_REWARD);
        EventManager.addAction("GAME_GOD_GET_NEXT_REWARD", GAME_GOD_GET_NEXT_REWARD);
    }

    private void GAME_GOD_GET_REWARD(object obj)
    {
        if (isChoose)
        {
            return;
        }
        isChoose = true;
        // The view closes with type 0 only once the model calls back.
        Model<UserLuckyGodFirstRewardResultModel>.Self.endFirstReward
        (
            () =>
            {
                gotoNextRewardView();
            }
        );
    }
    private void GAME_GOD_GET_NEXT_REWARD(object obj)
    {

        // The payload must be a boxed int, or the cast throws.
        int currCardIndex = (int)obj;
        curr_card = null;
        switch (currCardIndex)
        {
            case 1:
                curr_card = card1;
                break;
            case 2:
                curr_card = card2;
                break;
            case 3:
                curr_card = card3;
                break;
            case 4:
                curr_card = card4;
                break;
        }
        if (curr_card != null)
        {
            isGotoNextReward = true;
            isGotoNextRewardFinish = false;
            if (isChoose)
            {
                return;
            }
            isChoose = true;
            // Keeps the chosen card for the callback, which may run after curr_card has been reset
            // by a later message.
            GodCardItem pickedCard = curr_card;
            Model<UserLuckyGodNextRewardModel>.Self.sendToGetNextReward(
                () =>
                {
                    isGotoNextRewardFinish = true;
                    int reward_item = Model<UserLuckyGodNextRewardModel>.Self.Vo.reward_item;
                    // Flips the card over 0.2s, reading the server's reward_item as a boss-icon
                    // config key.
                    pickedCard.startTurnAnimator(0.2f, reward_item, true);
                    // The one-second wait lets the roughly 0.36s flip finish before the view
                    // hides.
                    StartCoroutine(waitToShowNextGodRewardView());
                }
            );
        }
        else
        {
            if (isChoose)
            {
                return;
            }
            isChoose = true;
            // An index outside 1–4 leaves curr_card null and closes the view with type 0.
            gotoNextRewardView(0);
        }
    }
    GodCardItem curr_card = null;
    bool isGotoNextRewardFinish = false;
    /// <summary>
    /// The type tells listeners whether a card was revealed (1) or not (0).
    /// </summary>
    void gotoNextRewardView(int type = 0)
    {
        gameObject.SetActive(false);
        //走下一个奖励提示语
        EventManager.dispatchMsg("GAME_GOD_SHOW_NEXT_REWARD_RESULT", type);
    }

    IEnumerator waitToShowNextGodRewardView()
    {
        yield return new WaitForSeconds(1);
        gotoNextRewardView(1);
    }
}
