using Syrator.Core;
using Syrator.Credit.Core;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Foundation;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Interfaces;
using Syrator.Hardware.Msr;
using Syrator.Hardware.Pager;
using Syrator.Integration.OrderEvents;
using Syrator.Sms;
using Syrator.Utilities.Common;
using Syrator.Windows;
using Payment;
using Payment.Common;
using Payment.ExternalProcessor;
using Pos.CompCard.Core;
using Pos.Core;
using Pos.Historical;
using Pos.Loyalty.Core;
using Pos.Geocoding;
using Pos.Common.Mvvm;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Ordering.ViewModels;
using Pos.Windows.Ordering.Scripting;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Utilities;
using Pos.Windows.Ordering.Tasks;
using Pos.Settings;
using System;
using System.Windows;
using System.Windows.Interop;
using WinForms = System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Pos.PrepaidItems;
using Pos.Security;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for Ordering Main View.
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        #region Delegates

        /// <summary>
        /// The process bar code delegate.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        public delegate void ProcessBarCodeDelegate(string data, Order order);

        /// <summary>
        /// The Process Cash Drawer Status delegate.
        /// </summary>
        /// <param name="data">
        /// The event arguments.
        /// </param>
        public delegate void ProcessCashDrawerStatusChangedDelegate(ICashDrawerStatusChange data);

        /// <summary>
        /// Delegate for the show credit card window.
        /// </summary>
        /// <param name="track1">
        /// The track 1.
        /// </param>
        /// <param name="track2">
        /// The track 2.
        /// </param>
        /// <param name="order">
        /// The current order.
        /// </param>
        public delegate void ShowCreditCardDelegate(string track1, string track2, Order order);

        #endregion

        #region Enums

        /// <summary>
        /// Options for selecting the target items.
        /// </summary>
        [Flags]
        public enum TargetItemOptions : int
        {
            /// <summary>
            /// Flag values are powers of two so they can be combined with a bitwise OR; zero means
            /// no option is set.
            /// </summary>
            None = 0,
            /// <summary>
            /// Selects a single target item rather than a set of them.
            /// </summary>
            Single = 1,
            /// <summary>
            /// Bit 2: can be combined with Single or with IncludeItemWhenModifierSelected.
            /// </summary>
            ApplicableComponent = 2,
            /// <summary>
            /// Bit 4: keep this a distinct power of two so that tests against the combined flags
            /// stay unambiguous.
            /// </summary>
            IncludeItemWhenModifierSelected = 4,
        }

        #endregion
    }
}
