using System;
using System.ComponentModel;

using Pos.Windows.Interfaces.Enums;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    /// The contract of a user defined control text model containing all of
    /// the dynamic information and functionality required to render and interact
    /// with a user defined control text.
    /// </summary>
    public interface IUserDefinedControlTextModel : IDisposable
    {
        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Each property holds display text for one UserDefinedControlTextType member.
        /// PropertyChanged signals when it changes.
        /// </summary>
        string BalanceText { get; }

        string BusinessDateLongText { get; }

        string BusinessDateText { get; }

        string CoinChangeText { get; }

        string ConnectionModeText { get; }

        string CustomerText { get; }

        string LaneText { get; }

        string OrderDestinationText { get; }

        string OrderIdText { get; }

        string OrderOwnerText { get; }

        string QuantityText { get; }

        string RegisterText { get; }

        string SectionText { get; }

        string ServerText { get; }

        string UserText { get; }

        string VersionText { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Maps raw control text to the field to show. Text that names no field yields Unknown.
        /// </summary>
        UserDefinedControlTextType GetControlTextType(string controlText);

        /// <summary>
        /// Must run before the text properties carry values.
        /// </summary>
        void Initialize();

        #endregion
    }
}
