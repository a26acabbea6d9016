/*
 * Drives a cash drawer through POS for .NET. Initialize looks the device up by logical name with
 * PosExplorer and creates its control. Open then opens, claims and enables it. PosControlException
 * from these calls is wrapped in CashDrawerException. The device's status event stays attached
 * only while this server's status change event has subscribers, tracked by _eventSubscribed
 * together with HasSubscribers.
 */
using Microsoft.PointOfService;

namespace Syrator.Hardware
{
	/// <summary>
	/// Server implementation using Microsoft's POS for .NET platform.
	/// </summary>
	/// <remarks>
	/// The CashDrawer device with the provided logical name must be configured and installed into the system first.
	/// 
	/// http://msdn.microsoft.com/en-us/library/ee714961.aspx
	/// </remarks>
	public class PosForDotNetCashDrawer : CashDrawerServer
	{
		private CashDrawer	_cashDrawer = null;
		private bool		_eventSubscribed = false;
        CashDrawerSettings _settings;

		private void CashDrawer_StatusUpdateEvent(object sender, StatusUpdateEventArgs e)
		{
            var drawerStatus = CashDrawerStatus.Open;
            // Only the integer value of CashDrawerStatus.Closed counts as closed; any other status
            // code is reported as Open.
            if (e.Status == (int) CashDrawerStatus.Closed)
                drawerStatus = CashDrawerStatus.Closed;

            StatusChanged(_settings.Number, drawerStatus);
		}

		// http://msdn.microsoft.com/en-us/library/ee791401.aspx
		public override void Initialize(CashDrawerSettings settings)
		{
            // Settings are stored before validation, so a failing Initialize still replaces them.
            _settings = settings;
			try
			{
                // CashDrawerException thrown inside this try is not a PosControlException, so it
                // leaves unwrapped.
                if (string.IsNullOrWhiteSpace(settings.LogicalName))
                    throw new CashDrawerException("Invalid OPOS Name: Name cannot be blank.");

				var poss = new PosExplorer();
				var device = poss.GetDevice(DeviceType.CashDrawer, settings.LogicalName);
                // A null lookup result means no device is configured under that logical name.
                if (device == null)
                    throw new CashDrawerException("Invalid OPOS Name: " + settings.LogicalName);
				_cashDrawer = (CashDrawer)poss.CreateInstance(device);
			}
			catch (PosControlException e)
			{
				throw new CashDrawerException(e);
			}
		}

		public override bool IsDrawerOpen()
		{
            return _cashDrawer.DrawerOpened;
        }

        /// <summary>
        /// Every event add calls this hook, and the flag keeps the handler from being attached to
        /// the device more than once. It uses _cashDrawer, so Initialize must run before anyone
        /// subscribes.
        /// </summary>
        protected override void OnCashDrawerStatusChangesSubscribed()
        {
            base.OnCashDrawerStatusChangesSubscribed();
            if (!_eventSubscribed)
            {
                _cashDrawer.StatusUpdateEvent += CashDrawer_StatusUpdateEvent;
                _eventSubscribed = true;
            }
        }

        protected override void OnCashDrawerStatusChangesUnsubscribed()
        {
            base.OnCashDrawerStatusChangesUnsubscribed();
            // The handler is detached only when the last subscriber has gone.
            if (_eventSubscribed && !HasSubscribers)
            {
                _cashDrawer.StatusUpdateEvent -= CashDrawer_StatusUpdateEvent;
                _eventSubscribed = false;
            }
        }

        public override void Open()
		{
			try
			{
				_cashDrawer.Open();
				const int timeout = 100;
				// Claiming waits at most 100 milliseconds for exclusive access.
				_cashDrawer.Claim(timeout);
				_cashDrawer.DeviceEnabled = true;
			}
			catch (PosControlException e)
			{
				throw new CashDrawerException(e);
			}
        }

        public override bool Close()
		{
            if (_cashDrawer != null)
            {
                // The claim is released before the device is closed.
                _cashDrawer.Release();
                _cashDrawer.Close();
            }
            return true;
		}
		
        public override void OpenDrawer()
		{
			try
			{
				_cashDrawer.OpenDrawer();
			}
			catch (PosControlException e)
			{
				throw new CashDrawerException(e);
			}
		}
	}
}
