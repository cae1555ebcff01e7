/*
 * Pick-a-card view for the special call. selectCard requests the next reward and flips the chosen
 * card to it. One second later, this view is hidden and the card result is shown under its parent.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using UnityEngine.UI;
using Monster;

public class GodSpecialCallView : View {

	public Text goldNum;
	public List<GodSpeciallCallItemView> itemList;
	private float turnCardTime = 0.5f;

	private int _sortLayer;
	/// <summary>
	/// Blocks further picks from selectCard until showCardResult runs; OnEnable also clears it.
	/// </summary>
	private bool _isTurning;
	private int _resultId;

	private void OnEnable(){
		for(var i = 0; i < itemList.Count; i++){
			itemList[i].setDefaultImg();
		}
		_isTurning = false;
	}

	public void setLayer(int sortLayer){
		_sortLayer = sortLayer;
		base.transform.Get<Canvas>().sortingOrder = sortLayer;
	}

	public void setGoldNum(long num){
		goldNum.text = num.ToString();
	}

	/// <summary>
	/// index is 1-based: index 1 flips itemList[0].
	/// </summary>
	public void selectCard(int index){
		if(_isTurning){
			return;
		}
		_isTurning = true;
		Model<UserGodNextRewardModel>.Self.sendToGetNextReward(()=>{
			_resultId = Model<UserGodNextRewardModel>.Self.Vo.reward_item;
			itemList[index-1].turnCard(_resultId);
			Timer.create(()=>{
				showCardResult();
			}, (turnCardTime + 0.5f));
		});
	}

	public void getResult(){
		Controller<God1Ctrl>.Self.MyView.hideSpecialCall();
		// God1View answers this event by showing the first-result reward.
		sendEvent(E_Cmd.CLOSE_SPECIAL_CALL);
	}

	private void showCardResult(){
		Controller<God1Ctrl>.Self.MyView.hideSpecialCall();
		_isTurning = false;
		Singleton<GameResManager>.Self.showGodCardResult(_resultId,_sortLayer, base.transform.parent);
	}
}
