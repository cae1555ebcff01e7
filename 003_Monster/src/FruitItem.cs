/*
 * One fruit symbol on a reel column. Items flagged as result items before Start load a light
 * effect and a spine animation as hidden children; both loads are asynchronous.
 * showItemLightEffect reveals both and makes the item's own Image transparent, and hideLight
 * restores it. While the effect is shown, Update checks about once per second whether the light's
 * G_L particle system has stopped, and restarts it if so. seatIndex, isDelete and HideDelete are
 * set and read by the column that scrolls the item.
 */
using FrameWork;
using Monster;
using UnityEngine;

public class FruitItem : MonoBehaviour
{
    public int fruitId;
    public bool UpToDown;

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

    private bool isResultItem;
    private GameObject lightGob;
    private GameObject itemSpine;
    private int canvasLayer;
    public bool isOldReward = true;
    public int seatIndex;

    public bool isDelete;
    public int viewOrderId;
    public bool HideDelete;

    /// <summary>
    /// Must be called before the spine load completes, because the load callback sets the spine's
    /// sorting order to canvasLayer + 1.
    /// </summary>
    public void setLayer(int lay)
    {
        canvasLayer = lay;
    }

    public void showItemLightEffect()
    {
        showLightItem();
    }

    void Start()
    {
        transform.localScale = Vector3.one;

        if (isResultItem)
        {
            Singleton<GameResManager>.Self.getFruitItemLightFab((gob) =>
            {
                JoyUIDepth point = gob.addCmpt<JoyUIDepth>();
                gob.transform.SetParent(transform);
                gob.transform.localScale = Vector3.one;
                gob.transform.localPosition = Vector3.zero;
                lightGob = gob;

                lightGob.SetActive(false);
            });
            Singleton<GameResManager>.Self.getFruitItemSpin((gob) =>
            {
                gob.name = "itemSpine";
                gob.transform.SetParent(transform);
                gob.transform.localScale = new Vector3(85, 85, 85);
                gob.transform.localPosition = Vector3.zero;
                itemSpine = gob;
                itemSpine.GetComponent<Renderer>().sortingOrder = canvasLayer + 1;

                itemSpine.SetActive(false);
            }, fruitId);
        }
    }
    private float playT = 1.0f;
    bool isShow;
    /// <summary>
    /// Requires both loads to have finished; until their callbacks run, lightGob and itemSpine are
    /// null.
    /// </summary>
    private void showLightItem()
    {
        isShow = true;
        lightGob.SetActive(true);
        transform.Get<UnityEngine.UI.Image>().color = Color.clear;

        itemSpine.SetActive(true);
    }

    public void hideLight()
    {
        // The isShow guard makes repeated calls harmless, such as the column hiding every item on
        // each scroll step.
        if (isShow)
        {
            isShow = false;
            lightGob.SetActive(false);
            itemSpine.SetActive(false);
            transform.Get<UnityEngine.UI.Image>().color = Color.white;
        }
    }

    public void clearItemSpine()
    {
        // Looks the spine up by the name given to it in the load callback.
        Transform spine = transform.Find("itemSpine");
        if (spine)
        {
            Destroy(spine.gameObject);
        }
        transform.Get<UnityEngine.UI.Image>().color = Color.white;
    }

    void Update()
    {
        if (!isShow)
            return;
        playT -= Time.deltaTime;
        if (playT <= 0)
        {
            if (isShow && !lightGob.transform.Find("G_L").GetComponent<ParticleSystem>().isPlaying)
            {
                lightGob.transform.Find("G_L").GetComponent<ParticleSystem>().Play();
            }
            playT = 1.0f;
        }
    }
}
