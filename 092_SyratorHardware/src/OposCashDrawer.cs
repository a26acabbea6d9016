/*
 * Drives a cash drawer through an OPOS control object. Initialize validates the logical name,
 * stores the settings, creates the control and hooks its status event. Open opens the device by
 * logical name, claims it and enables it. Each step's result code is checked, and a failure is
 * thrown as a CashDrawerException. Close releases and drops the control. Status updates are
 * reported with the drawer number taken from the settings.
 */
using System;
using POS.Devices;

namespace Syrator.Hardware
{
    /// <summary>
    /// Server for talking to a cash drawer implementing the OPOS UPOS protocol.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Specification available at https://www.nrf-arts.org/consortia/apos-upos/
    /// </para>
    /// </remarks>
    public class OposCashDrawer : CashDrawerServer
    {
        private OPOSCashDrawer _cashDrawer;
        private bool _eventSubscribed;
        
        CashDrawerSettings _settings;

        /// <summary>
        /// The event's data argument is ignored; the state is re-read from DrawerOpened, so only
        /// open and closed are ever reported.
        /// </summary>
        private void CashDrawer_StatusUpdateEvent(int data)
        {
            if (_cashDrawer.DrawerOpened)
                StatusChanged(_settings.Number, CashDrawerStatus.Open);
            else
                StatusChanged(_settings.Number, CashDrawerStatus.Closed);
        }
        
        public override void Initialize(CashDrawerSettings settings)
        {
            // Validation happens before the settings are stored, so a blank name leaves any
            // earlier settings in place.
            if (string.IsNullOrWhiteSpace(settings.LogicalName))
                throw new CashDrawerException("Invalid OPOS Name: Name cannot be blank.");

            _settings = settings;

            try
            {
                _cashDrawer = new OPOSCashDrawer();
                // The hook is attached once per Initialize, whether or not anyone has subscribed
                // to status changes.
                _cashDrawer.StatusUpdateEvent += CashDrawer_StatusUpdateEvent;
                _eventSubscribed = true;
            }
            catch (Exception e)
            {
                throw new CashDrawerException(e);
            }
        }
        
        public override bool IsDrawerOpen()
        {
            // Needs Initialize first, because _cashDrawer is only created there.
            return _cashDrawer.DrawerOpened;
        }

        
        public override void Open()
        {
            // The logical name comes from the settings stored by Initialize, which must have run
            // first.
            int result = _cashDrawer.Open(_settings.LogicalName);

            // Resets the Floating Point Uniter to address [System.AccessViolationException] exceptions occurrence
            Win32.Msvcrt._fpreset();
            
            if (result != (int) POS.Devices.CommonConst.OposSuccess)
            {
                // A no-such-device result is singled out and reported as a bad logical name.
                if (result == (int) CommonConst.OposENoexist)
                {
                    throw new CashDrawerException("Invalid OPOS Name: " + _settings.LogicalName);
                }
 
                throw new CashDrawerException("Error opening cash drawer: " + OposHelper.GetResultDescription(result)
                    + " (" + _cashDrawer.ResultCode.ToString() + ")");
            }

            const int claimTimeout = 1000; // milliseconds

            // Claiming takes exclusive use of the device and waits at most one second for it.
            result = _cashDrawer.ClaimDevice(claimTimeout);
            if (result != (int)CommonConst.OposSuccess)
            {
                throw new CashDrawerException("Error claiming cash drawer: " + OposHelper.GetResultDescription(result)
                    + " (" + _cashDrawer.ResultCode.ToString() + ")");
            }

            _cashDrawer.DeviceEnabled = true;

            // Setting DeviceEnabled returns nothing, so its outcome is read back from ResultCode.
            result = _cashDrawer.ResultCode;

            if (result != (int)CommonConst.OposSuccess)
            {
                throw new CashDrawerException("Error enabling cash drawer: " + OposHelper.GetResultDescription(_cashDrawer.ResultCode));
            }
        }

        public override bool Close()
        {
            if (_cashDrawer != null)
            {   
                _cashDrawer.ReleaseDevice();
                _cashDrawer.Close();
                // Dropping the control makes a repeated Close do nothing; any later use needs
                // Initialize again.
                _cashDrawer = null;
            }

            return true;
        }

        
        public override void OpenDrawer()
        {
            _cashDrawer.OpenDrawer();
        }
    }
}
