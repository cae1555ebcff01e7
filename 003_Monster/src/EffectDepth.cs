/*
 * Raises an effect's child canvases, sprites and other renderers above the UI already shown, using
 * sort orders from Monster.UIManager. On first enable, getDepth picks or adds a root canvas and
 * records each child's authored order in _oldOrders. setDepth then rewrites every one as a base
 * order plus its authored order, reading _oldOrders in the same canvas, sprite, other-renderer
 * sequence. That rewrite runs on enable, or after delayFrame Update calls, and addOrder also
 * reserves the highest authored order in the manager.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using UI = UnityEngine.UI;

public class EffectDepth : MonoBehaviour
{
    /// <summary>
    /// Reuses the parent Canvas instead of adding one, and adds 200 to every applied order while
    /// UIManager reports a small game.
    /// </summary>
    public bool getParentDepth;
    public GameObject mask;
    /// <summary>
    /// Update calls to wait before setDepth, or -1 for none. With 2 it counts 1, 0, -1 and applies
    /// on the third call. This path skips setEffect, so the mask is not shown.
    /// </summary>
    public int delayFrame = -1;
    public bool addOrder;
    private int _maxOrder = -1;

    /// <summary>
    /// Each apply pass reads this list by position, so the children must match, in number and
    /// order, those recorded by getDepth.
    /// </summary>
    private List<int> _oldOrders;
    private int _renderIndex;

    private Canvas _rootCanvas;

    void Update()
    {
        if (delayFrame >= 0)
        {
            delayFrame--;
            if (delayFrame < 0)
            {
                setDepth();
            }
        }
    }

    void OnEnable()
    {
        // Orders are recorded only once, so a later enable does not read back orders this script
        // already rewrote.
        if (_oldOrders == null)
        {
            _oldOrders = new List<int>();
            getDepth();
        }

        if (delayFrame < 0)
        {
            setEffect();
        }
    }

    void setEffect()
    {
        if (mask != null)
        {
            mask.SetActive(true);
            Canvas canvas = mask.Get<Canvas>();
            if (canvas != null)
            {
                canvas.overrideSorting = true;
                canvas.sortingOrder = Singleton<Monster.UIManager>.Self.increaseOrder(true);
            }
        }
 
        // _maxOrder is reset so setDepth collects the highest authored order stored in _oldOrders
        // for the renderers it reassigns.
        _maxOrder = 0;
        setDepth();
    }

    void OnDisable()
    {
        if (mask != null)
        {
            mask.SetActive(false);
        }
    }

    void setUI(bool isGet)
    {
        Canvas[] canvass = this.GetChildren<Canvas>();
        if (canvass.Length > 0)
        {
            int baseOrder = Singleton<Monster.UIManager>.Self.increaseOrder(false);
            foreach (Canvas canvas in canvass)
            {
                // The root and mask canvases keep the orders given in getDepth and setEffect and
                // take no slot in _oldOrders.
                if (canvas == _rootCanvas)
                {
                    continue;
                }

                Canvas maskCan = mask.Get<Canvas>();
                if (maskCan == canvas)
                {
                    continue;
                }

                if (isGet)
                {
                    int sortOrder = canvas.sortingOrder;
                    _oldOrders.Add(sortOrder);
                }
                else
                {
                    canvas.overrideSorting = true;
                    if (_oldOrders[_renderIndex] > _maxOrder)
                    {
                        _maxOrder = _oldOrders[_renderIndex];
                    }

                    // Example: base 50 and authored order 3 give 53; sprites and other renderers
                    // use their own base plus 1 and plus 2.
                    canvas.sortingOrder = baseOrder + _oldOrders[_renderIndex++];

                    if (getParentDepth && Singleton<Monster.UIManager>.Self.isInSmallGame())
                    {
                        canvas.sortingOrder += 200;
                    }
                }
            }
        }
    }

    void setSprite(bool isGet)
    {
        SpriteRenderer[] sprites = this.GetChildren<SpriteRenderer>();
        if (sprites.Length > 0)
        {
            int baseOrder =  Singleton<Monster.UIManager>.Self.increaseOrder(false) + 1;
            foreach (SpriteRenderer spriteRenderer in sprites)
            {
                if (isGet)
                {
                    int sortOrder = spriteRenderer.sortingOrder;
                    _oldOrders.Add(sortOrder);
                }
                else
                {
                    if (_oldOrders[_renderIndex] > _maxOrder)
                    {
                        _maxOrder = _oldOrders[_renderIndex];
                    }
                    spriteRenderer.sortingOrder = baseOrder + _oldOrders[_renderIndex++];

                    if (getParentDepth && Singleton<Monster.UIManager>.Self.isInSmallGame())
                    {
                        spriteRenderer.sortingOrder += 200;
                    }
                }
            }
        }
    }

    void setParticle(bool isGet)
    {
        Renderer[] ps = this.GetChildren<Renderer>();
        if (ps.Length > 0)
        {
            int baseOrder = Singleton<Monster.UIManager>.Self.increaseOrder(false) + 2;
            foreach (Renderer particleRenderer in ps)
            {
                // Renderer also matches sprites; skipping them avoids recording them twice and
                // keeps _renderIndex aligned.
                if(particleRenderer is SpriteRenderer)
                {
                    continue;
                }
                if (isGet)
                {
                    int sortOrder = particleRenderer.sortingOrder;
                    _oldOrders.Add(sortOrder);
                }
                else
                {
                    if (_oldOrders[_renderIndex] > _maxOrder)
                    {
                        _maxOrder = _oldOrders[_renderIndex];
                    }
                    particleRenderer.sortingOrder = baseOrder + _oldOrders[_renderIndex++];

                    if (getParentDepth && Singleton<Monster.UIManager>.Self.isInSmallGame())
                    {
                        particleRenderer.sortingOrder += 200;
                    }
                }
            }
        }
    }

    void setDepth()
    {
        _renderIndex = 0;
        setUI(false);
        setSprite(false);
        setParticle(false);
        if (addOrder)
        {
            // Reserves one order per unit of the highest authored order: a maximum of 4 makes four
            // calls, and 0 or -1 makes none.
            for (int i = 0; i < _maxOrder; i++)
            {
                Singleton<Monster.UIManager>.Self.increaseOrder(true);
            }
        }
    }

    void getDepth()
    {
        if (getParentDepth)
        {
            _rootCanvas = this.GetParent<Canvas>();
        }
        else
        {
            // The added Canvas sorts at a new order, and the GraphicRaycaster lets UI under it
            // still receive pointer raycasts.
            _rootCanvas = this.addCmpt<Canvas>();
            _rootCanvas.overrideSorting = true;
            _rootCanvas.sortingOrder = Singleton<Monster.UIManager>.Self.increaseOrder(true);
            this.addCmpt<UI.GraphicRaycaster>();
        }
        setUI(true);
        setSprite(true);
        setParticle(true);
    }
}
