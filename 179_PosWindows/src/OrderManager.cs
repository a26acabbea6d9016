/*
 * Holds the order being edited and the quantity and seat to apply next, raising PropertyChanged so
 * bound views refresh. Setters raise the event only when the value actually changes. The On...
 * methods let outside code announce changes to nested or derived values that have no property
 * here.
 */
using System.ComponentModel;
using Pos.State;

namespace Pos.Windows
{
    public class OrderManager : INotifyPropertyChanged
    {
        private Order _currentOrder;
        /// <summary>
        /// Quantity and seat both start at 1 until a caller sets them.
        /// </summary>
        private short _currentQuantity = 1;
        private byte _currentSeat = 1;

        public short CurrentQuantity
        {
            get { return _currentQuantity; }
            set
            {
                if (_currentQuantity == value)
                    return;

                _currentQuantity = value;

                OnPropertyChanged("CurrentQuantity");
            }
        }

        public byte CurrentSeat
        {
            get { return _currentSeat; }
            set
            {
                if (_currentSeat == value)
                    return;

                _currentSeat = value;

                OnPropertyChanged("CurrentSeat");
            }
        }

        public Order CurrentOrder
        {
            get { return _currentOrder; }
            set
            {
                // Assigning the same order again raises no event.
                if (_currentOrder == value) 
                    return;

                _currentOrder = value;

                OnPropertyChanged("CurrentOrder");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnDestinationChanged()
        {
            // The dotted name reports a change to a member of CurrentOrder, not to a property of
            // this class.
            OnPropertyChanged("CurrentOrder.DestinationId");
        }

        public void OnLaneTextChanged()
        {
            OnPropertyChanged("LaneText");
        }

        public void OnOrderChanged()
        {
            // With no order there is nothing to refresh, so the call does nothing.
            if (CurrentOrder == null)
                return;

            CurrentOrder.OnPropertyChanged("Balance");
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
