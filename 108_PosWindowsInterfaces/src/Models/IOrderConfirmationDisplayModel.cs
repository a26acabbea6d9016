using System;
using System.ComponentModel;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    /// The contract of a order confirmation display model.
    /// </summary>
    public interface IOrderConfirmationDisplayModel : IDisposable
    {
        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Signals that the text from GetToolTipMessage should be fetched again.
        /// </summary>
        bool UpdateToolTip { get; }

        #endregion

        string GetToolTipMessage();

        /// <summary>
        /// Binds the model to one display by its id.
        /// </summary>
        void Initialize(int id);
    }
}
