/*
 * Flies the object along a curve from one of five start slots to a fixed target. flyHummer hides
 * hummerShineObj, sets three curve points and activates the object. Update then moves it left at
 * moveSpeed units per second. Once it passes the target, it stops, shows hummerShineObj again and
 * hides itself.
 */
using Monster;
using UnityEngine;
using UnityEngine.UI;

public class MagicTreeHummerFly : FrameWork.View
{
    public int posIndex;
    public GameObject hummerShineObj;

    protected override void Awake()
    {
        base.Awake();
    }
    private bool needFly = false;
    Vector3 p2 = new Vector3(0, 100, 0);


    Vector3 targetPos = new Vector3(-400, -320, 0);
    float startY = -100;
    float[] startX = { -188, -72, 44, 160, 276 };

    float x1, x2, x3;
    float y1, y2, y3;
    float moveSpeed = 500;

    Vector3 tempPos = new Vector3();
    private void Update()
    {
        if (needFly)
        {
            float deltaTime = Time.deltaTime;
            float x = tempPos.x - deltaTime * moveSpeed;
            // Quadratic Lagrange interpolation through (x1,y1), (x2,y2) and (x3,y3). For example,
            // posIndex 0 gives x1 -188, x2 -294 and x3 -400.
            float y = (x - x2) * (x - x3) / (x1 - x2) / (x1 - x3) * y1 + (x - x1) * (x - x3) / (x2 - x1) / (x2 - x3) * y2 + (x - x1) * (x - x2) / (x3 - x1) / (x3 - x2) * y3;
            tempPos.x = x;
            tempPos.y = y;
            transform.localPosition = tempPos;
            // The flight stops at x -450, so the last frames extrapolate the curve past the
            // target.
            if (tempPos.x <= targetPos.x - 50)
            {
                needFly = false;
                hummerShineObj.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }


    public void flyHummer()
    {
        hummerShineObj.SetActive(false);

        x1 = startX[posIndex];
        x2 = (targetPos.x + x1) / 2;
        x3 = targetPos.x;

        y1 = startY;
        y2 = p2.y;
        y3 = targetPos.y;

        transform.localPosition = new Vector3(x1, startY, 0);
        tempPos = transform.localPosition;
        needFly = true;
        gameObject.SetActive(true);
    }
}
