/*
 * Rebuilds the rank list from UserGodLimitRankModel: the first record fills the superBetUser
 * header and each later one becomes a cloned text row under content.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System;
using Monster;

public class GodRewardList : View {
	public GameObject superBetUser;
	public GameObject noItem;
	public Transform content;
	public Text infoPrefab;

	public void updateRewardList(){
		int childCount = content.childCount;
		// Child 0 of content is kept and the rest are destroyed. Unity destroys them at frame end,
		// so the indices stay valid during the loop.
		if(childCount > 1){
			for(var i = 1; i < childCount; i++){
				Destroy(content.GetChild(i).gameObject);
			}
		}
		// An empty model hides the header and shows the noItem placeholder.
		if(Model<UserGodLimitRankModel>.Self.BaseVos.Count <= 0){
			superBetUser.SetActive(false);
			noItem.SetActive(true);
		}else{
			superBetUser.SetActive(true);
			noItem.SetActive(false);
			int index = 0;
			foreach(var kvp in Model<UserGodLimitRankModel>.Self.BaseVos) {
				UserGodLimitRankVo vo = kvp.Value as UserGodLimitRankVo;
				if(index > 0){
					Text txt = Instantiate(infoPrefab);
					txt.text = "恭喜<color=#04b400>"+vo.user_name+ "</color>获得了<color=#ff6000>" + vo.ShortRewardGold + "金币</color>";
					txt.transform.SetParent(content);
					txt.transform.localScale = Vector3.one;
					txt.transform.localPosition = Vector3.zero;
					txt.gameObject.SetActive(true);
				}else{
					superBetUser.transform.Find("name").GetComponent<Text>().text = vo.user_name + "";
					superBetUser.transform.Find("numBg/num").GetComponent<Text>().text = vo.ShortRewardGold;
				}
				index++;
			}
		}
	}
}
