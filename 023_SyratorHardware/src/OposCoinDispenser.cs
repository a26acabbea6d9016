/*
 * Drives an OPOS coin dispenser, created late-bound from a COM ProgID and used through a dynamic
 * reference. Initialize must run first, because it stores the settings and creates the object that
 * Open, DispenseChange and Close all use. Open takes the device through open, claim and enable,
 * skipping steps already done, then checks its status. Failing OPOS results become a
 * CoinDispenserException with OposHelper's description and the device's ResultCode.
 */
using System;

namespace Syrator.Hardware
{
    public class OposCoinDispenser : CoinDispenserServer
    {
        /// <summary>
        /// Stays null until Initialize succeeds, and every member call on it is resolved at run
        /// time.
        /// </summary>
        private dynamic _coinDispenser;
        /// <summary>
        /// Records only that the OPOS open step succeeded; claim and enable state are read from the
        /// device itself.
        /// </summary>
        private bool _isOpen;
        private CoinDispenserSettings _settings;

        private void CheckDispenserStatus()
        {
            // Values above 100 are errors described by OposHelper. Values 1 to 4 map to the enum,
            // and NEAREMPTY still counts as usable. Any other value up to 100 matches no case and
            // returns without error.
            int status = _coinDispenser.DispenserStatus;
            if (status > 100)
            {
                throw new CoinDispenserException(string.Format("Coin Dispenser is in a bad state: {0} ({1})", OposHelper.GetResultDescription(status), _coinDispenser.ResultCode));
            }

            switch ((DispenserStatus)status)
            {
                case DispenserStatus.OK:
                case DispenserStatus.NEAREMPTY:
                    return;

                case DispenserStatus.EMPTY:
                    throw new CoinDispenserException("Coin Dispenser is empty.");

                case DispenserStatus.JAM:
                    throw new CoinDispenserException("Coin Dispenser is jammed.");
            }
        }

        public override void Open()
        {
            if (!_isOpen)
            {
                int result = _coinDispenser.Open(_settings.Location);

                if (result != OposHelper.OPOS_SUCCESS)
                {
                    var resultDescription = OposHelper.GetResultDescription(result);
                    throw new CoinDispenserException(string.Format("Error opening dispenser: {0} ({1})", resultDescription,
                        _coinDispenser.ResultCode.ToString()));
                }

                _isOpen = true;
            }

            if (!_coinDispenser.Claimed)
            {
                // Runs on each Open while the device is unclaimed, even when the open step above
                // was skipped because _isOpen was already true.
                int result = _coinDispenser.Claim("1000");

                if (result != OposHelper.OPOS_SUCCESS)
                {
                    var resultDescription = OposHelper.GetResultDescription(result);
                    throw new CoinDispenserException(string.Format("Error claiming dispenser: {0} ({1})", resultDescription,
                        _coinDispenser.ResultCode.ToString()));
                }
            }

            if (!_coinDispenser.DeviceEnabled)
            {
                _coinDispenser.DeviceEnabled = true;
                // Setting a property returns no code, so success is read back from ResultCode.
                int result = _coinDispenser.ResultCode;
                if (result != OposHelper.OPOS_SUCCESS)
                {
                    throw new CoinDispenserException(
                        string.Format(
                            "Error enabling dispenser: {0}",
                            OposHelper.GetResultDescription(_coinDispenser.ResultCode)));
                }
            }

            CheckDispenserStatus();
            int state = _coinDispenser.State;
        }

        public override void Initialize(CoinDispenserSettings settings)
        {
            // Checked before anything is stored, so a rejected call leaves the earlier settings
            // and device unchanged.
            if (string.IsNullOrWhiteSpace(settings.Location))
            {
                throw new CoinDispenserException("Invalid OPOS Coin Dispenser Path.");
            }

            _settings = settings;

            try
            {
                // A failed creation, such as an unregistered ProgID, is wrapped so callers only
                // see CoinDispenserException.
                _coinDispenser = Activator.CreateInstance(Type.GetTypeFromProgID("OPOS.CoinDispenser"));
            }
            catch (Exception ex)
            {
                throw new CoinDispenserException(ex);
            }
        }

        public override bool Close()
        {
            if (_coinDispenser != null)
            {
                try
                {
                    // The object is kept after closing, so Open can run again without another
                    // Initialize.
                    _coinDispenser.Release();
                    _coinDispenser.Close();
                    _isOpen = false;
                }
                catch (Exception ex)
                {
                    throw new CoinDispenserException(ex);
                }
            }
            return true;
        }

        public override void DispenseChange(int amount)
        {
            if (_coinDispenser == null)
            {
                throw new CoinDispenserException("DispenseChange: Coin dispenser is not initialized.");
            }

            // A disabled device goes through the full Open sequence, which ends with a status
            // check, so both paths check status before coins are requested.
            if (!_coinDispenser.DeviceEnabled)
            {
                Open();
            }
            else
            {
                CheckDispenserStatus();
            }

            int result = _coinDispenser.DispenseChange(amount);

            if (result != OposHelper.OPOS_SUCCESS)
            {
                var resultDescription = OposHelper.GetResultDescription(result);
                throw new CoinDispenserException(string.Format("Error dispensing change: {0} ({1})", resultDescription,
                    _coinDispenser.ResultCode.ToString()));
            }
        }

        private enum DispenserStatus
        {
            OK = 1,
            EMPTY = 2,
            NEAREMPTY = 3,
            JAM = 4
        }
    }
}
