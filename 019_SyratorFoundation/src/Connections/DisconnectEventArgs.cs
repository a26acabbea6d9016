/*
 * Carries a connection's address and the DisconnectReason for its disconnect to event handlers. An
 * internal constructor sets both values, and neither can change afterward.
 */
using System;

namespace Syrator.Foundation.Connections
{
    public class DisconnectEventArgs : EventArgs
    {
        #region Private Fields
        private readonly string _address;
        private readonly DisconnectReason _reason;

        #endregion//Private Fields

        #region Public Properties

        public string Address
        {
            get { return _address; }
        }

        public DisconnectReason Reason
        {
            get { return _reason; }
        }

        #endregion//Public Properties

        #region Construction

        internal DisconnectEventArgs(string address, DisconnectReason reason)
        {
            _address = address;
            _reason = reason;
        }

        #endregion//Construction
    }
}
