/*
 * Target slot that a flying light lands on: setDefault masks it and hides its frame, select mark
 * and light, and showLight reverses that.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Monster;

public class GodTargetItemView : View {

	public Image frame;
	public Image mask;
	public Image select;

    private GameObject light;
	public void setDefault(){
		mask.gameObject.SetActive(true);
		select.enabled = false;
		frame.enabled = false;
		if(light){
			light.SetActive(false);
		}
	}

	public void showLight(int sortLayer){
		mask.gameObject.SetActive(false);
		select.enabled = true;
		frame.enabled = true;
		// The light is loaded once, given the caller's sort order and parented here. Later calls
		// only reactivate it, keeping that first sort order.
		if(light){
			light.SetActive(true);
		}else{
			Singleton<GameResManager>.Self.loadGodItemLight((go)=>{
				light = go;
				go.name = "light";
				Renderer[] rs = go.GetChildren<Renderer>();
				if(rs.Length>0){
					foreach (var item in rs)
					{
						item.sortingOrder = sortLayer;
					}
				}
				go.transform.SetParent(this.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.SetActive(true);			
			});
		}
	}
}
