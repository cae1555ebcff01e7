/*
 * Shows one board card that flips to reveal an icon by id. turnCard stores the id and turns the
 * card edge-on, changeImg swaps icon and frame at that moment, and turnFinish turns it back. The
 * light effect is loaded on the first showLight and reused afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Monster;

public class GodItemView : View {

	public Image img;
	public Image select;
	public Image frame;

	/// <summary>
	/// A full flip takes a 0.1 s delay plus two 0.2 s halves, 0.5 s in total.
	/// </summary>
	private float turnTime = 0.4f;
	private float turnDelay = 0.1f;

	private int _id;
	private GameObject light;
	public int Id{
		get { return _id; }
	}

	public void setDefaultImg(){
		Singleton<GameResManager>.Self.getItemFrameByIndex(frame, 7);
		select.enabled = false;
		if(light){
			light.SetActive(false);
		}
		Singleton<GameResManager>.Self.getGodItemByName(img, "default");
	}

	public void turnCard(int id){
		_id = id;
		turnHalf();
	}

	private void turnHalf(){
		// At 70 degrees the card is nearly edge-on; iTween then calls changeImg by name.
		iTween.RotateTo(gameObject, iTween.Hash("y", 70, "time", turnTime/2, "delay",turnDelay, "oncompletetarget",this.gameObject,"oncomplete","changeImg"));
	}

	private void changeImg(){
		AppSettings.GameConfigCallIconSetting config = AppSettings.GameConfigCallIconSettings.Get(_id);
		Singleton<GameResManager>.Self.getGodItemByName(img, config.icon);
		frame.enabled = true;
		// Ids up to 5 get a coloured frame and the select mark: 1→4, 2→2, 3→5, 4→6, 5→3. Larger
		// ids keep frame 7, the same frame setDefaultImg sets.
		if(config.ID <= 5){
			int frameIndex = 4;
			if(config.ID == 2){
				frameIndex = 2;
			}else if(config.ID == 3){
				frameIndex = 5;
			}else if(config.ID == 4){
				frameIndex = 6;
			}else if(config.ID == 5){
				frameIndex = 3;
			}
			Singleton<GameResManager>.Self.getItemFrameByIndex(frame, frameIndex);
			select.enabled = true;
		}else{
			Singleton<GameResManager>.Self.getItemFrameByIndex(frame, 7);
		}
		turnFinish();
	}

	private void turnFinish(){
		iTween.RotateTo(gameObject, iTween.Hash("y", 0, "time", turnTime/2, "oncompletetarget",this.gameObject));
	}

	public void showLight(int sortLayer){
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
