using System;
using POS.Devices;

namespace Syrator.Hardware.Msr
{
    /// <summary>
    /// Opening and closing of the OPOS MSR control named by MagStripeSettings.OposName.
    /// </summary>
    partial class OposMsr
    {
        public override bool ActivateReader(MagStripeSettings settings)
        {
            if (ReaderActivated)
            {
                return ReaderActivated;
            }

            lock (LockObject)
            {
                try
                {
                    _oposMsr = new OPOSMSR();
                    if (_oposMsr.Open(settings.OposName) != (int)CommonConst.OposSuccess
                        || _oposMsr.ClaimDevice(1000) != (int)CommonConst.OposSuccess)
                    {
                        return false;
                    }

                    _oposMsr.DeviceEnabled = true;
                    _oposMsr.DataEvent += _oposMsr_DataEvent;
                    _oposMsr.ErrorEvent += oposMsr_ErrorEvent;
                    _oposMsr.DataEventEnabled = true;
                    ReaderActivated = true;
                    NotifyDeviceActive();
                }
                catch (Exception)
                {
                    _oposMsr = null;
                }
            }

            return ReaderActivated;
        }

        public override bool CloseReader()
        {
            lock (LockObject)
            {
                if (_oposMsr != null)
                {
                    _oposMsr.DataEvent -= _oposMsr_DataEvent;
                    _oposMsr.ErrorEvent -= oposMsr_ErrorEvent;
                    _oposMsr.ReleaseDevice();
                    _oposMsr.Close();
                    _oposMsr = null;
                }

                ReaderActivated = false;
            }

            return true;
        }
    }
}
