/*
 * Shows the effect for one win line. The first showLineEffect call fixes the prefab path. The
 * prefab is loaded lazily through ResManager the first time LineEff is read, and later calls reuse
 * that path and object.
 */
using FrameWork;
using Monster;
using UnityEngine;

public class FruitLine : MonoBehaviour
{
    private GameObject LineEff
    {
        get
        {
            if (_lineEffect == null)
            {
                if (_prefabName == null || _loading)
                    return null;
                // Only one load runs at a time; accesses made before the callback runs return null.
                _loading = true;
                Singleton<ResManager>.Self.loadPrefab(_prefabName, (obj) =>
                {
                    _loading = false;
                    obj.SetActive(true);
                    // This uses Unity's overloaded null check: if this component was destroyed
                    // during the load, the loaded object is destroyed instead of attached.
                    if (this.gameObject != null)
                    {
                        obj.transform.SetParent(transform);
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        obj.SetActive(true);
                        _lineEffect = obj;
                        Renderer[] rs = obj.GetChildren<Renderer>();
                        foreach (Renderer r in rs)
                        {
                            // increaseOrder is called separately for every renderer, and each
                            // result is raised by 3.
                            r.sortingOrder = Singleton<UIManager>.Self.increaseOrder(false) + 3;
                        }
                    }
                    else
                    {
                        Destroy(obj);
                    }
                });
            }
            return _lineEffect;
        }
    }

    private GameObject _lineEffect;
    private string _prefabName;
    private bool _loading;

    void Start()
    {

    }

    void Update()
    {

    }

    public void showLineEffect(int lineNum)
    {
        if (_prefabName == null)
        {
            // A lineNum of 3 or less uses the shared _123 prefab; larger numbers are appended, so
            // lineNum 5 gives Fx_sgj_lx_5.
            if (lineNum <= 3)
            {
                _prefabName = "Art/Effect/fx_wb/Fx_sgj_lx_123";
            }
            else
            {
                _prefabName = "Art/Effect/fx_wb/Fx_sgj_lx_" + lineNum;
            }
        }

        if (LineEff != null)
            LineEff.SetActive(true);
    }

    public void hideLineEffect()
    {
        // Checks the backing field, so hiding never starts a load.
        if (_lineEffect != null)
            LineEff.SetActive(false);
    }
}
