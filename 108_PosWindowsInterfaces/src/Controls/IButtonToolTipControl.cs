using System;
using System.Windows;

namespace Pos.Windows.Interfaces.Controls
{
    /// <summary>
    /// Specifies the methods that must be implemented by an ButtonToolTipControl.
    /// </summary>
    /// <remarks>
    /// This interface should be implemented by a class that also implements IDisposable as is shown here: 
    /// publc class XamlTooltipControl : IButtonToolTipControl, IDisposable
    /// </remarks>
    public interface IButtonToolTipControl : IDisposable
    {
        #region Properties

        /// <summary>
        /// DataContext and IsOpen mirror WPF ToolTip members, so a WPF tooltip can satisfy the
        /// contract directly.
        /// </summary>
        object DataContext { get; set; }

        bool IsOpen { get; set; }

        Visibility Visibility { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Lets the owner force template parts to apply before the tooltip is first shown.
        /// </summary>
        void OnApplyTemplate();

        #endregion
    }
}
