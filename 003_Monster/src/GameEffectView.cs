/*
 * Placeholder view with empty Start and Update hooks for game effects.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Spine.Unity;

using FrameWork;
using Monster;

public class GameEffectView : View
{
    
    #region 初始化
    void Start()
    {
        
    }
    #endregion
    
    void Update()
    {

    }
}
