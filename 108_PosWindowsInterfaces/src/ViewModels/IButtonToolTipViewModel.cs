using System;
using System.ComponentModel;

using Pos.Windows.Interfaces.Enums;

namespace Pos.Windows.Interfaces.ViewModels
{
    /// <summary>
    /// The contract of a button tool tip view model that is contained by an ButtonToolTipControl.
    /// </summary>
    public interface IButtonToolTipViewModel : IDisposable
    {
        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Typed as object so the tooltip can hold text or WPF content.
        /// </summary>
        object ToolTipText { get; set; }

        /// <summary>
        /// Read-only, reflecting whether Initialize found a tooltip that applies to this button.
        /// </summary>
        bool IsCompatibleControl { get; }

        /// <summary>
        /// Settable, so a caller can hide a tooltip that applies without reinitialising it.
        /// </summary>
        bool IsVisible { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the view model with the buttons information that determines what tool tip is rendered.
        /// </summary>
        /// <param name="buttonType">The button's type.</param>
        /// <param name="buttonParameters">The button's parameters.</param>
        void Initialize(ButtonBehavior buttonType, string buttonParameters);

        #endregion
    }
}
