/*
 * Animates a Text from its displayed value to a new Number over about half a second. Setting
 * Number reads the current text as the start value, stores the gap and a step of gap/30, and
 * starts the countdown. FixedUpdate then calls changeer on each step until aniSecond runs out,
 * then snaps the text to the target. Either auto flag raises Number by 100 every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//数值变化：打金币，打钱，打红包 数值在指定时间内跳转到对应值
public class NumberChangeer : MonoBehaviour {
	public Text targetText;
	private float ductime = 0.05f;//变化渐隐时间

    public bool IsAutoChange;
    private float aniSecond = 0f;//动画播放时间
	private long number = 0;//需要增量的数值
	private const float baseAniSecnd = 0.5f;//动画时间
	private bool aniStart = false;
	private long beforeNum = 0;
	private long gapVal;
	private bool isAutoForeverChange = false;

	public bool isSubVal = false;

	private float autoForeverTime = 2.0f;

	private int onceChangerNum = 0;//每帧跳动多少个数值

	private long currChannerToNum;//当前跳动到的数值
	/// <summary>
	/// Writes the value with no animation; the next Number set starts from it.
	/// </summary>
	public void justSetNum(long num) {
		targetText.text = num + string.Empty;
	}

	public bool IsAutoForeverChange {
		get {
			return this.isAutoForeverChange;
		}
		set {
			this.isAutoForeverChange = value;
		}
	}

	public long Number {
		get {return this.number;}
		set {
			
			if (targetText == null) {

				if (gameObject == null) {
					return;
				}
				targetText = GetComponent<Text> ();
			}
			// If the text isn't a number, beforeNum keeps its previous value.
			try {
				beforeNum = long.Parse(targetText.text);

			} catch (FormatException) {
			}
			if (beforeNum == value) {
				return;
			} 

			this.aniSecond = baseAniSecnd;
			this.aniStart = true;

			this.number = value;
			if (beforeNum == this.number) 
				return;

			gapVal = Math.Abs(beforeNum - this.number);
			isSubVal = (beforeNum - this.number) > 0;

			currChannerToNum = beforeNum;
			// The step is truncated: a gap below 30 gives a step of 0, so the text holds still
			// until the final snap.
			onceChangerNum = (int)(gapVal / 30f);

		}
	}
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {

		if (this.IsAutoForeverChange || this.IsAutoChange) {
			autoForeverTime -= Time.deltaTime;

			if (autoForeverTime < 0) {
				this.autoForeverTime = 2.0f;

				Number = Number + 100;
			}
		}


		if (!this.aniStart)
			return;

		if (aniSecond > 0) {
			aniSecond -= Time.deltaTime;

			changeer ();

		} else {
			this.targetText.text = this.number + string.Empty;
			aniStart = false;
		}

	}

	private void changeer() {

		int diffLength = (this.gapVal + string.Empty).Length;

		string currStreamNum = string.Empty;

		if (this.targetText.text.Length < diffLength) {
			for(int i = diffLength - this.targetText.text.Length; i > 0; i--) {
				this.targetText.text += "0";
			}
		}

		// Steps diffLength - 1 times per call, where diffLength is the gap's digit count. Going
		// from 0 to 3000 moves 100 three times, 300 per call, and the text stops being written
		// once the target would be passed.
		for(int i = diffLength - 1;i > 0;--i) {
			
			if (this.isSubVal) {
				currChannerToNum -= this.onceChangerNum;

				if (currChannerToNum >= number) {
					//文本设置的值一定不能小于number的， 如果是10小，40大， 则10 到 40
					this.targetText.text = currChannerToNum + string.Empty;
				}
			} else {
				currChannerToNum += this.onceChangerNum;
				
				if (currChannerToNum <= number) {
					//文本设置的值一定不能小于number的， 如果是10小，40大， 则10 到 40
					this.targetText.text = currChannerToNum + string.Empty;
				}
			}
			

		}
		
		
		if (currStreamNum == string.Empty) {
			currStreamNum = 0 + string.Empty;
		}
		
		if (this.targetText.text == string.Empty) {
			
			this.targetText.text = 0 + string.Empty;
		}
		
		
		long currVal = long.Parse(this.targetText.text) + long.Parse (currStreamNum);
		
		this.targetText.text = currVal + string.Empty;
	}
}
