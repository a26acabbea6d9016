namespace Syrator.Hardware
{
    /// <summary>
    /// Server definition for talking to a cash drawer device.
    /// </summary>
    /// <remarks>
    /// <para>
    /// ClientCashDrawer was derived from Pos.CashDrawer.
    /// </para>
    /// </remarks>
    /// <seealso cref="T:Syrator.Hardware.ClientCashDrawer"/>
    public abstract class CashDrawerServer
    {
        /// <summary>
        /// Drawer is the number from settings, so listeners with several drawers can tell which one
        /// changed.
        /// </summary>
        public delegate void CashDrawerStatusChangeDelegate(byte drawer, CashDrawerStatus status);
        /// <summary>
        /// Event raised when our internal cash drawer status changes.
        /// </summary>
        /// <remarks>
        /// This event is particularly useful for platforms that use polling to detect for drawer status changes. 
        /// </remarks>
        public event CashDrawerStatusChangeDelegate OnCashDrawerStatusChangeEvent
        {
            // Each add and remove also calls a hook, letting subclasses start or stop device
            // events or polling only while someone listens.
            add
            {
                _onCashDrawerStatusChangeEvent += value;
                OnCashDrawerStatusChangesSubscribed();
            }
            remove
            {
                _onCashDrawerStatusChangeEvent -= value;
                OnCashDrawerStatusChangesUnsubscribed();
            }
        }

        CashDrawerStatusChangeDelegate _onCashDrawerStatusChangeEvent;
        /// <summary>
        /// Hooks run after the delegate list is updated, so an unsubscribe hook sees false here
        /// once the last handler is gone.
        /// </summary>
        protected bool HasSubscribers
        {
            get { return _onCashDrawerStatusChangeEvent != null; }
        }
        protected virtual void OnCashDrawerStatusChangesSubscribed()
        {
        }
        protected virtual void OnCashDrawerStatusChangesUnsubscribed()
        {
        }
        /// <summary>
        /// Copies the delegate first so a handler removed on another thread between the check and
        /// the call cannot cause a null call.
        /// </summary>
        internal void StatusChanged(byte drawer, CashDrawerStatus status)
        {
            var e = _onCashDrawerStatusChangeEvent;
            if (e != null)
                e(drawer, status);
        }

        /// <summary>
        /// Initializes the cash drawer with provided settings.
        /// </summary>
        public abstract void Initialize(CashDrawerSettings settings);
        /// <summary>
        /// Opens the connection to the cash drawer device.
        /// </summary>
        public abstract void Open();
        /// <summary>
        /// Closes the cash drawer.
        /// </summary>
        public abstract bool Close();
        /// <summary>
        /// Sends a signal to open the cash drawer.
        /// </summary>
        public abstract void OpenDrawer();
        /// <summary>
        /// True if the cash drawer is open.
        /// </summary>
        public abstract bool IsDrawerOpen();
    }
}
