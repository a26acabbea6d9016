/*
 * Facade the application uses to choose a fingerprint reader type and forward calls to the
 * matching FingerprintServer. SetType creates the server; DigitalPersona is the only type that
 * creates one. ActivateReader wires the server's OnReadDataEvent to this object's own
 * OnReadDataEvent and then starts the server. With no server set, activating and closing report
 * true, data reads return null, and the set and clear calls do nothing.
 */
using System;

namespace Syrator.Hardware
{
    public class FingerprintReader : IDisposable
    {
        public delegate void DeviceActiveDelegate();
        public delegate void ReadDataDelegate(byte[] data);
        private FingerprintServer _Server = null;
        private FingerprintReaderType _ReaderType;

        public event DeviceActiveDelegate OnDeviceActiveEvent = null;
        public event ReadDataDelegate OnReadDataEvent = null;

        /// <summary>
        /// For an enum value the switch does not list, the recorded type changes but the previous
        /// server stays in place.
        /// </summary>
        public void SetType(FingerprintReaderType type)
        {
            // Avoid bouncing between the same reader...
            if (_Server != null && type == _ReaderType) 
                return;

            _ReaderType = type; 
            switch (type)
            {
                case FingerprintReaderType.None:
                    _Server = null;
                    break;

                case FingerprintReaderType.DigitalPersona:
                    _Server =  new DigitaPersonaFingerprintReader();
                    break;
            }
        }

        public FingerprintReaderType Type { get { return _ReaderType; } }

        /// <summary>
        /// Reports true unconditionally; it does not consult the server's ReaderActivated.
        /// </summary>
        public bool IsReaderActivated()
        { 
            return true; 
        }

        //Call OnReadData
        private void DataReadEvent(byte[] sample)
        {
            if (OnReadDataEvent != null)
                OnReadDataEvent(sample);
        }

        private void DeviceActiveEvent()
        {
            if (OnDeviceActiveEvent != null)
                OnDeviceActiveEvent();
        }

        /// <summary>
        /// The result is the server's own, so false from the DigitalPersona reader means the SDK
        /// failed to initialize.
        /// </summary>
        public bool ActivateReader(FingerprintSettings settings)
        {
            if (_Server == null)
                return true;        //No reader selected - return true 

            // Any earlier subscription is removed first, so activating twice still delivers
            // every sample once.
            _Server.OnReadDataEvent -= new FingerprintServer.ReadDataDelegate(DataReadEvent);
            _Server.OnReadDataEvent += new FingerprintServer.ReadDataDelegate(DataReadEvent);
            return _Server.ActivateReader(settings);
        }
               
        public bool CloseReader()
        {
            if (_Server == null)
                return true;

            return _Server.CloseReader(); 
        }

        /// <summary>
        /// Returns the server's stored sample through GetData, or null when no reader type is set.
        /// </summary>
        public byte[] GetBarCodeData()
        {
            if (_Server == null)
                return null;

            return _Server.GetData();
        }

        public void SetData(byte[] sample)
        {
            if (_Server != null)
                _Server.SetData( sample);
        }

        /// <summary>
        /// Clears the server's stored sample; does nothing when no reader type is set.
        /// </summary>
        public void ClearMagStripeData()
        {
            if (_Server != null)
                _Server.ClearData();
        }

        #region IDisposable Implementation
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The cast would throw for a server class not implementing IDisposable; the one SetType
        /// creates does implement it, and the null-conditional skips disposal when no server is
        /// set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)_Server)?.Dispose();
                _Server = null;
            }
        }
        #endregion

    }
}
