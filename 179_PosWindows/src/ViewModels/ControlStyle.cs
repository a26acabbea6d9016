/*
 * Lists four visual styles for controls, stored as a signed byte.
 */
using Pos.Client;
using Pos.Common.Mvvm;
using Pos.PrepaidItems;

namespace Pos.Windows.ViewModels
{
    public enum ControlStyle : sbyte
    {
        Flat,
        Gradient,
        SemiShaded,
        Shaded
    }
}
