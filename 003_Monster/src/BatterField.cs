using UnityEngine;

/// <summary>
/// 对战地图
/// </summary>
public class BatterField : MonoBehaviour
{

    /// <summary>
    /// 座位1
    /// </summary>
    private GameObject seat1;
    /// <summary>
    /// 座位2
    /// </summary>
    private GameObject seat2;
    /// <summary>
    /// 座位3
    /// </summary>
    private GameObject seat3;
    /// <summary>
    /// 座位4
    /// </summary>
    private GameObject seat4;
    /// <summary>
    /// NPC位置
    /// </summary>
    private GameObject seatNpc;
    /// <summary>
    /// 落地座
    /// </summary>
    private GameObject batterLand;

    private void Awake()
    {
        initSeat();
    }

    /// <summary>
    /// Throws if any of the seat_1..seat_4 or seat_npc children is missing, since Find returns
    /// null.
    /// </summary>
    private void initSeat()
    {
        seat1 = this.transform.Find("seat_1").gameObject;
        seat2 = this.transform.Find("seat_2").gameObject;
        seat3 = this.transform.Find("seat_3").gameObject;
        seat4 = this.transform.Find("seat_4").gameObject;
        seatNpc = this.transform.Find("seat_npc").gameObject;
        // All seat markers start hidden.
        seat1.SetActive(false);
        seat2.SetActive(false);
        seat3.SetActive(false);
        seat4.SetActive(false);
        seatNpc.SetActive(false);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
