/*
 * Base for reader back ends: holds the logger, the activation flag and the current data string
 * that subclasses read and write. Subclasses call PostData and NotifyDeviceActive to raise
 * OnReadDataEvent and OnDeviceActive synchronously on the calling thread, and each call is skipped
 * when nothing is subscribed.
 */
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    public abstract class BarCodeReaderServer
    {
        private readonly ILogger _logger;

        public delegate void ReadDataDelegate( string data );
        public event ReadDataDelegate OnReadDataEvent;

        public delegate void DeviceActiveDelegate();
        public event DeviceActiveDelegate OnDeviceActive;

        protected string _BarCodeReaderData;
        /// <summary>
        /// Reads and writes the field directly, without the lock the subclasses take in GetData and
        /// SetData.
        /// </summary>
        public string BarCodeReaderData { get { return _BarCodeReaderData; } set { _BarCodeReaderData = value; } }

        protected bool _ReaderActivated;

        protected BarCodeReaderServer(ILogger logger) { _logger = logger; }

        protected ILogger Logger { get { return _logger; } }

        public bool ReaderActivated { get { return _ReaderActivated; } internal set { _ReaderActivated = value; } }

        internal void PostData( string data )
        {
            if ( OnReadDataEvent != null )
            {
                OnReadDataEvent( data );
            }
        }

        internal void NotifyDeviceActive()
        {
            if ( OnDeviceActive != null )
            {
                OnDeviceActive();
            }
        }

        public abstract bool ActivateReader( BarCodeReaderSettings settings );
        public abstract void WaitForSwipeEvent();
        public abstract bool CloseReader();
        public abstract string GetData();
        public abstract void SetData( string barCodeReaderData );
        public abstract void ClearData();
        public abstract bool IsDummyReader();
    }
}
