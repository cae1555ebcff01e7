/*
 * Sets the draw order of the UI canvases, sprite renderers and other renderers under this object,
 * one group at a time. Each group that has matching children takes its own order from
 * UIManager.Self.increaseOrder. sortDepth chooses which groups are set and in what sequence.
 * bottomObjs are always set before that sequence and topObjs after it. The pass runs once, two
 * frames after Awake, and again on enable if recalcWhenEnable is on.
 */
using UnityEngine;
using Monster;
using FrameWork;
using UnityEngine.UI;

public class JoyUIDepth : MonoEntity
{
    /// <summary>
    /// Added to the order given to sprites, to other renderers, to this object's canvas and to
    /// special renderers; special objects without a renderer instead add their canvas's existing
    /// sortingOrder.
    /// </summary>
    public int extraOrder;
    public E_SortDepth sortDepth = E_SortDepth.ParticleUI;
    public bool needIncrease = true;
    public bool canClick = false;
    /// <summary>
    /// Renderers on these objects, or on bottomObjs, are skipped by setSprite and setParticle, so
    /// their order comes only from setSpecial.
    /// </summary>
    public GameObject[] topObjs;
    public GameObject[] bottomObjs;
    /// <summary>
    /// Only takes effect after the delayed first pass, because OnEnable checks that _waitFrame has
    /// already reached zero.
    /// </summary>
    public bool recalcWhenEnable = false;
    //是否增加额外深度
    public bool notAddExtra = false;
    /// <summary>
    /// -1 until Awake sets it to 2; Update counts it down and runs setDepth when it reaches 0, on
    /// the second Update; it then stays at 0 and Update does nothing more.
    /// </summary>
    int _waitFrame = -1;

    protected override void Awake()
    {
        base.Awake();
        _waitFrame = 2;
    }

    void Update()
    {
        if (_waitFrame <= 0) return;
        --_waitFrame;
        if (_waitFrame <= 0)
        {
            setDepth();
        }
    }

    void OnEnable()
    {
        if (recalcWhenEnable && _waitFrame <= 0)
        {
            setDepth();
        }
    }

    void setUI()
    {
        // Image and Text children only decide whether a Canvas is added; one overriding
        // sortingOrder on this object's canvas then covers the whole UI subtree.
        var images = this.GetChildren<Image>();
        var texts = this.GetChildren<Text>();
        if (images.Length > 0 || texts.Length > 0)
        {
            var canvas = gameObject.addCmpt<Canvas>();
            canvas.overrideSorting = true;
            int order = UIManager.Self.increaseOrder(needIncrease) + extraOrder;
            canvas.sortingOrder = order;

            if (canClick)
            {
                // Without a GraphicRaycaster, the graphics under the new overriding canvas would
                // not receive pointer events.
                gameObject.addCmpt<GraphicRaycaster>();
            }

		}
	}

    void setSprite()
    {
        var spriteRenders = this.GetChildren<SpriteRenderer>();
        if (spriteRenders.Length > 0)
        {
            // One increaseOrder call per pass, so every non-special sprite renderer shares the
            // same order.
            int order = UIManager.Self.increaseOrder(needIncrease);
            foreach (var sr in spriteRenders)
            {
                if (isSpecial(sr)) continue;
                sr.sortingOrder = order + extraOrder;
            }
        }
    }

    void setParticle()
    {
        var renders = this.GetChildren<Renderer>();
        if (renders.Length > 0)
        {
            int order = UIManager.Self.increaseOrder(needIncrease);
            foreach (var r in renders)
            {
                // SpriteRenderer derives from Renderer, so sprites are skipped here and left to
                // setSprite.
                if (r is SpriteRenderer) continue;
                if (isSpecial(r)) continue;
                r.sortingOrder = order + extraOrder;
            }
        }
    }

    void setDepth()
    {
        // Bottom objects take their order before any group.
        setSpecial(bottomObjs);
        // For example, ParticleUI (the default) sets the UI canvas first and the particles second;
        // a group with no matching children makes no increaseOrder call.
        switch (sortDepth)
        {
            case E_SortDepth.UIParticle:
                setParticle();
                setUI();
                break;
            case E_SortDepth.UIParticleSprite:
                setSprite();
                setParticle();
                setUI();
                break;
            case E_SortDepth.UISprite:
                setSprite();
                setUI();
                break;
            case E_SortDepth.UISpriteParticle:
                setParticle();
                setSprite();
                setUI();
                break;
            case E_SortDepth.SpriteUI:
                setUI();
                setSprite();
                break;
            case E_SortDepth.SpriteUIParticle:
                setParticle();
                setUI();
                setSprite();
                break;
            case E_SortDepth.SpriteParticle:
                setParticle();
                setSprite();
                break;
            case E_SortDepth.SpriteParticleUI:
                setUI();
                setParticle();
                setSprite();
                break;
            case E_SortDepth.ParticleUI:
                setUI();
                setParticle();
                break;
            case E_SortDepth.ParticleUISprite:
                setSprite();
                setUI();
                setParticle();
                break;
            case E_SortDepth.ParticleSprite:
                setSprite();
                setParticle();
                break;
            case E_SortDepth.ParticleSpriteUI:
                setUI();
                setSprite();
                setParticle();
                break;
        }
        // Top objects take their order after every group.
        setSpecial(topObjs);
    }

    /// <summary>
    /// Matches a renderer against both special arrays by GameObject; null or empty arrays are
    /// treated as no match.
    /// </summary>
    bool isSpecial(Renderer r)
    {
        if (topObjs != null && topObjs.Length > 0)
        {
            foreach (var o in topObjs)
            {
                if (o == r.gameObject) return true;
            }
        }
        if (bottomObjs != null && bottomObjs.Length > 0)
        {
            foreach (var o in bottomObjs)
            {
                if (o == r.gameObject) return true;
            }
        }
        return false;
    }

    void setSpecial(GameObject[] objs)
    {
        if (objs != null && objs.Length > 0)
        {
            // All objects in one array share a single order.
            int order = UIManager.Self.increaseOrder(needIncrease);
            foreach (var o in objs)
            {
                var r = o.Get<Renderer>();
                if (r != null)
                {
                    r.sortingOrder = order + extraOrder;
                }
                else
                {
                    Canvas canvas = o.addCmpt<Canvas>();
                    canvas.overrideSorting = true;
                    // Adds the canvas's current sortingOrder instead of extraOrder; for example,
                    // an order of 50 on a canvas already at 3 gives 53.
                    canvas.sortingOrder = order + canvas.sortingOrder;
                }
            }
        }
    }
}
