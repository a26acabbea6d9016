/*
 * Declares bumping of whole orders or single order items within a view, keyed by view id and
 * kitchen order id, and arming of an auto-bump timer for one order.
 */
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IBumpViewModel : IDisposable
    {
        #region Properties

        /// <summary>
        /// Lets holders check whether Dispose has already run before calling other members.
        /// </summary>
        bool IsDisposed { get; }

        bool UseAutoBump { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void BumpOrder(int viewId, int kitchenOrderId);

        void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId);

        void SetAutoBumpTimer(int viewId, int kitchenOrderId);

        void UpdateProperties(int viewId);

        #endregion
    }
}
