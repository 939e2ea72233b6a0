/*
 * An Image that, under a stencil mask and without an active Mask of its own, draws only where the
 * stencil differs from its depth bits. It therefore shows outside the masked area rather than
 * inside. The stencil depth is recomputed only when flagged dirty.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class MaskImage :  Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var toUse = baseMaterial;
        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }
        var maskComponent = GetComponent<Mask>();
        if (m_StencilValue > 0)
        {
            if (maskComponent == null || !maskComponent.IsActive())
            {
                // The reference and the read mask cover every depth bit; e.g. depth 2 gives 0b11 =
                // 3.
                int id = (1 << m_StencilValue) - 1;
                var maskMaterial = StencilMaterial.Add(toUse, id, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, id, 0);
                // The previous mask material is released before it is replaced, keeping
                // StencilMaterial's shared entries balanced.
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMaterial;
                toUse = m_MaskMaterial;
            }
        }
        return toUse;
    }
}
