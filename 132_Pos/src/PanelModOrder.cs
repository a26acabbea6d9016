/*
 * Describes an order panel variant that differs from its base only in its control type.
 */
using System;

namespace Pos
{
    [Serializable]
    public class PanelModOrder : PanelOrder
    {
        public PanelModOrder() : base(PanelControlType.ModOrder) { }
    }
}
