/*
 * Base class for reader back ends. Subclasses implement activation, closing and a stored-sample
 * slot, and call PostData to push each captured sample to OnReadDataEvent subscribers.
 * NotifyDeviceActive raises OnDeviceActive in the same way.
 */
using System;

namespace Syrator.Hardware
{
    /// <summary>
    /// This class will communicate with the finger print reader and call back events when specific actions happen
    /// </summary>
    public abstract class FingerprintServer
    {
        public delegate void DeviceActiveDelegate();
        public delegate void ReadDataDelegate(byte[] sample);

        /// <summary>
        /// Backs FingerprintData only; DigitaPersonaFingerprintReader keeps GetData/SetData samples
        /// in its own field, so the two can differ.
        /// </summary>
        protected byte[] _FingerprintData=null;
        protected bool _readerActivated = false;

        public abstract bool ActivateReader(FingerprintSettings settings);

        public event DeviceActiveDelegate OnDeviceActive;

        public event ReadDataDelegate OnReadDataEvent = null;

        public abstract void WaitForEvent();
        public FingerprintServer()
        { }

        public abstract bool CloseReader();

        public byte[] FingerprintData
        {
            get { return _FingerprintData; }
            set { _FingerprintData = value; }
        }

        /// <summary>
        /// Has the reader been successfully opened/activated
        /// </summary>
        public bool ReaderActivated
        {
            get { return _readerActivated; }
            internal set { _readerActivated = value; }
        }

        public abstract byte[] GetData();

        public abstract void SetData(byte[] sample);

        public abstract void ClearData();

        /// <summary>
        /// Invokes handlers synchronously on the caller's thread, which for the DigitalPersona
        /// reader is inside the SDK's OnComplete callback; with no subscriber the sample is
        /// dropped.
        /// </summary>
        public void PostData(Byte[] sample)
        {
            if (OnReadDataEvent != null)
                OnReadDataEvent(sample);
        }

        internal void NotifyDeviceActive()
        {
            if (OnDeviceActive != null)
                OnDeviceActive();
        }

    }
}
