/*
 * Moves a hammer along a parabola from one of five start slots to a fixed target. flyHummer sets
 * up the curve and activates the object. Update then steps it left each frame until it passes the
 * target, hides it and shows hummerShineObj again.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

public class LuckyTreeHummerFly : View {

    //0~4代表5个位置
    public int posIndex = 0;
    //锤子flyover闪一下，与原锤子交替显示
    public GameObject hummerShineObj;

    bool needFly = false;
    Vector3 tempPos;
    Vector3 p2 = new Vector3(0, 100, 0);
    Vector3 targetPos = new Vector3(-400, -200, 0);
    float startY = -100;
    float[] startX = new float[] { -188, -72, 44, 160, 276 };
    float x1, x2, x3, y1, y2, y3;
    float moveSpeed = 500;//单位/s

    protected override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    void Update () {
		if (needFly) 
		{
			float deltaTime = Time.deltaTime;
            float curX = tempPos.x - deltaTime * moveSpeed;
            // This is the Lagrange quadratic through (x1,y1), (x2,y2) and (x3,y3); for posIndex 0
            // these are (-188,-100), (-294,100) and (-400,-200). Every start x lies right of -400,
            // so the three x values differ and no divisor is zero.
            float curY = (curX - x2) * (curX - x3) * 1f / ((x1 - x2) * (x1 - x3)) * y1 + (curX - x1) * (curX - x3) * 1f / ((x2 - x1) * (x2 - x3)) * y2 + (curX - x1) * (curX - x2) * 1f / ((x3 - x1) * (x3 - x2)) * y3;

            tempPos.x = curX;
            tempPos.y = curY;
            this.transform.localPosition = tempPos;

			// Stops once x <= -450; from slot 0 that is 262 units, about 0.52 s at 500 units per
			// second.
			if (tempPos.x <= targetPos.x - 50) 
			{
				this.needFly = false;
                this.hummerShineObj.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}
	}

	public void flyHummer()
	{
        this.hummerShineObj.SetActive(false);
        // posIndex indexes startX, so it must be 0 to 4.
        x1 = startX[this.posIndex];
        x2 = (targetPos.x + x1) / 2;
        x3 = targetPos.x;
        y1 = startY;
        y2 = p2.y;
        y3 = targetPos.y;

        this.transform.localPosition = new Vector3(x1, startY, 0);
        tempPos = this.transform.localPosition;
		    needFly = true;
		this.gameObject.SetActive(true);
	}
}
