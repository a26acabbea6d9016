using System;
using System.ComponentModel;

using Pos.Windows.Interfaces.Enums;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    /// The contract of a button tool tip model contained by an ButtonToolTipControl.
    /// </summary>
    public interface IButtonToolTipModel : IDisposable
    {
        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Tells whether this model applies to the button, so callers can skip tooltips that do not
        /// apply.
        /// </summary>
        bool IsCompatibleControl { get; }

        /// <summary>
        /// Typed as object so the content can be text or any WPF element.
        /// </summary>
        object ToolTipContent { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Calculates the tool tip based on the given button type and button parameters.
        /// Implementors shouldn't throw. 
        /// </summary>
        /// <param name="buttonType"></param>
        /// <param name="buttonParameters"></param>
        void Initialize(ButtonBehavior buttonType, string buttonParameters);

        #endregion
    }
}
