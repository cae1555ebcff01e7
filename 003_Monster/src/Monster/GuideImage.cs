using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.Rendering;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// Image variant used for the tutorial frame; only the stencil material step differs from the
    /// base Image.
    /// </summary>
    [AddComponentMenu("UI/GuideImage", 11)]
    public class GuideImage : Image
    {
        //新手指引引导框
        /// <summary>
        /// Returns the custom material to be used when rendering.
        /// </summary>
        /// <param name="baseMaterial">The starting/base material to use.</param>
        /// <returns>The modified material.</returns>
        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            var toUse = baseMaterial;
            if (m_ShouldRecalculateStencil)
            {
                var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
                m_ShouldRecalculateStencil = false;
            }

            // if we have a enabled Mask component then it will
            // generate the mask material. This is an optimization
            // it adds some coupling between components though :(
            Mask maskComponent = GetComponent<Mask>();
            // Nested under an active mask, this draws only where the stencil does not match, so
            // the frame appears outside the masked hole. Depth 2 gives mask bits 3.
            if (m_StencilValue > 0 && (maskComponent == null || !maskComponent.IsActive()))
            {
                var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                // The previous stencil material is released before the new one is stored, so
                // repeated rebuilds keep the pool count steady.
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMat;
                toUse = m_MaskMaterial;
            }
            return toUse;
        }
    }
}
