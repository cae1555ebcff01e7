/*
 * Counts showTime seconds down each frame, then sends CLOSE_SPECIAL_CALL_RESULT and destroys its
 * own GameObject.
 */
using UnityEngine;
using FrameWork;

public class SpecialCallResultComponent : MonoEntity
{
	private float effectTime;
	public float showTime = 1.5f;

	protected override void Awake()
	{
		base.Awake();
		effectTime = showTime;
	}

	void Update()
	{
		effectTime -= Time.deltaTime;

		if (effectTime <= 0)
		{
			sendEvent(Monster.E_Cmd.CLOSE_SPECIAL_CALL_RESULT);
			Destroy(gameObject);
		}
	}

    public  void setLayer(int layer) {
        
    }
}
