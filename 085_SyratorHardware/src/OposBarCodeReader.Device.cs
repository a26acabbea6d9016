/*
 * Opens, claims and enables the OPOS scanner named in the settings and subscribes to its data
 * events, and later undoes those steps; both run under LockObject so they cannot interleave, and
 * ReaderActivated records which state the reader is in.
 */
using System;
using Microsoft.Extensions.Logging;
using POS.Devices;

namespace Syrator.Hardware
{
    /// <summary>
    /// Opening and closing of the OPOS scanner control named by BarCodeReaderSettings.OposName.
    /// </summary>
    internal partial class OposBarCodeReader
    {
        public override bool ActivateReader( BarCodeReaderSettings settings )
        {
            // Checked outside the lock, so a repeat call on an active reader returns true at once.
            if ( ReaderActivated )
            {
                return ReaderActivated;
            }

            lock ( LockObject )
            {
                try
                {
                    _oposScanner = new OPOSScanner();
                    // ClaimDevice runs only if Open succeeded; the 1000 ms claim timeout and
                    // whichever call failed set the ResultCode that is logged.
                    if ( _oposScanner.Open( settings.OposName ) != (int)CommonConst.OposSuccess
                        || _oposScanner.ClaimDevice( 1000 ) != (int)CommonConst.OposSuccess )
                    {
                        Logger?.LogError( "OPOS scanner {0}: {1}", settings.OposName, OposHelper.GetResultDescription( _oposScanner.ResultCode ) );
                        return false;
                    }

                    _oposScanner.DeviceEnabled = true;
                    _oposScanner.DataEvent += _oposScanner_DataEvent;
                    // The handler is attached before data events are enabled, so no scan arrives
                    // unhandled.
                    _oposScanner.DataEventEnabled = true;
                    ReaderActivated = true;
                    NotifyDeviceActive();
                }
                catch ( Exception exception )
                {
                    // The exception is swallowed; ReaderActivated stays false, so false is
                    // returned.
                    Logger?.LogError( exception, "OPOS scanner {0} could not be activated", settings.OposName );
                }
            }

            return ReaderActivated;
        }

        public override bool CloseReader()
        {
            lock ( LockObject )
            {
                if ( _oposScanner != null )
                {
                    // Detaching first stops late events; clearing the field lets the next
                    // ActivateReader build a fresh control.
                    _oposScanner.DataEvent -= _oposScanner_DataEvent;
                    _oposScanner.ReleaseDevice();
                    _oposScanner.Close();
                    _oposScanner = null;
                }

                ReaderActivated = false;
            }

            return true;
        }
    }
}
