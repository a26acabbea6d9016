/*
 * Serves scans from an OPOS scanner control: each data event stores the scan text, passes it to
 * subscribers and re-enables data events. The data accessors share LockObject, and
 * WaitForSwipeEvent is empty because scans arrive through the control's event.
 */
using Microsoft.Extensions.Logging;
using POS.Devices;

namespace Syrator.Hardware
{
    internal partial class OposBarCodeReader : BarCodeReaderServer
    {
        private object m_LockObject;

        private OPOSScanner _oposScanner;
        
        public object LockObject { get { return m_LockObject; } set { m_LockObject = value; } }

        public OposBarCodeReader( ILogger<OposBarCodeReader> logger ) : base(logger)
        {
            m_LockObject = new object();
        }

        private void _oposScanner_DataEvent( int Status )
        {
            // ClearData and SetData lock separately, so a concurrent GetData may see the empty
            // string between them; the post runs outside the lock.
            ClearData();
            SetData( _oposScanner.ScanData.ToString() );

            PostData( _oposScanner.ScanData.ToString() );

            // OPOS turns DataEventEnabled off when it delivers a data event, so without this line
            // only the first scan would be reported.
            _oposScanner.DataEventEnabled = true;
        }

        public override string GetData()
        {
            lock ( LockObject )
            {
                return _BarCodeReaderData;
            }
        }

        public override void SetData( string sMagStripeData )
        {
            lock ( LockObject )
            {
                _BarCodeReaderData = sMagStripeData;
            }
        }

        public override void ClearData()
        {
            lock ( LockObject )
            {
                _BarCodeReaderData = string.Empty;
            }
        }

        public override bool IsDummyReader()
        {
            return false;
        }

        public override void WaitForSwipeEvent()
        {

        }
    }
}
