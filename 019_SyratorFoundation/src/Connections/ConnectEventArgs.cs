/*
 * Carries a connection's address to handlers of a connect event. Only code in the same assembly
 * can create one, and the address cannot change after construction.
 */
using System;

namespace Syrator.Foundation.Connections
{
    public class ConnectEventArgs : EventArgs
    {
        #region Private Fields
        private readonly string _address;

        #endregion//Private Fields

        #region Public Properties

        public string Address
        {
            get { return _address; }
        }

        #endregion//Public Properties

        #region Construction

        internal ConnectEventArgs(string address)
        {
            _address = address;
        }

        #endregion//Construction
    }
}
