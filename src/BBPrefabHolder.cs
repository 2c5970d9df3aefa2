/*
 * A block placed in the back absolute-position layer, whose height is measured from the widgets
 * under its transform.
 */
using UnityEngine;

    public class BBPrefabHolder : BBBelreLinPrefab
    {
        public override BBMMPrefabLayer mmLayer()
        {
            return BBMMPrefabLayer.absolutePositionBack;
        }

        public override float blockHeight()
        {
            Bounds bnds = NGUIMath.CalculateRelativeWidgetBounds(transform);

            return bnds.size.y;
        }

    }
