/*
 * Shows its GameObject for showTime seconds, counting down in FixedUpdate, then hides it and calls
 * the optional callback with null. hide() stops the countdown without calling back.
 */
using UnityEngine;
using System;
public class EffectViewComponent : MonoBehaviour 
{
	private float currShowTime;
    public float showTime = 2.5f;

    private Action<object> showFinishCb;

    public void show(Action<object> _showFinishCb = null)
    {
        this.showFinishCb = _showFinishCb;
        currShowTime = showTime;
        this.gameObject.SetActive(true);
    }

    public void hide()
    {
        currShowTime = 0;
        this.gameObject.SetActive(false);
    }

	void FixedUpdate () 
	{
		if (currShowTime > 0)
		{
			currShowTime -= Time.deltaTime;
			if (currShowTime <= 0)
			{
			    this.hide();
                if (showFinishCb != null)
                {
                    showFinishCb(null);
                }
			}
		}
	}
}
