/*
 * Holds one slot symbol's state. For result items only, Start loads a highlight object, which
 * showItemLightEffect and hideLight then toggle. While the highlight is shown, Update checks once
 * a second and restarts the G_L particle system if it has stopped.
 */
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TigerItem : MonoBehaviour
{
	public bool isOldReward = true;
	
	public int fruitId;
	
	public bool UpToDown;

	private bool isResultItem;
	public int seatIndex;
	
	// 中奖图标星星展示顺序
	public int viewOrderId;
	
	// 旧的结果删除
	public bool isDelete;
	
	// 旧的数据不删除做一个视觉图形，结果显示完后3个移除
	public bool HideDelete;

	private GameObject lightGob;

	// 灯是否在显示
	private bool isShow;

	/// <summary>
	/// Seconds until the next particle check; reset to 1 after each check.
	/// </summary>
	private float playT = 1f;

	public int ViewOrderId
	{
		get { return viewOrderId; }
		set { viewOrderId = value; }
	}

	public bool IsResultItem
	{
		get { return isResultItem; }
		set { isResultItem = value; }
	}

	public void showItemLightEffect()
	{
		showLightItem();
	}

	void Start()
	{
		transform.localScale = Vector3.one;
		
		// 只初始化最后 3 个结果元素
		if (isResultItem)
		{
			GameResManager.Self.getFruitItemLightFab(delegate(GameObject gob)
			{
				var joyUIDepth = gob.addCmpt<JoyUIDepth>();
				gob.transform.SetParent(transform);
				gob.transform.localScale = Vector3.one;
				gob.transform.localPosition = Vector3.zero;
				lightGob = gob;
				lightGob.SetActive(false);
			});
		}
	}

	void showLightItem()
	{
		isShow = true;
		lightGob.SetActive(true);
	}

	public void hideLight()
	{
		// The isShow check makes repeated calls cost nothing and leaves lightGob untouched on
		// items that were never lit.
		if (isShow)
		{
			isShow = false;
			lightGob.SetActive(false);
		}
	}
	
	void Update()
	{
		if (!isShow)
		{
			return;
		}
		
		playT -= Time.deltaTime;
		if (playT <= 0)
		{
			if (isShow && !lightGob.transform.Find("G_L").GetComponent<ParticleSystem>().isPlaying)
			{
				lightGob.transform.Find("G_L").GetComponent<ParticleSystem>().Play();
			}
			playT = 1;
		}
	}
}
