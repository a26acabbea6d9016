/*
 * Wraps one interchangeable card-reader driver behind a fixed API. SetType picks and builds the
 * driver, which is serial, OPOS or one of several USB HID models found by vendor and product ID,
 * and tears down the driver it replaces. ActivateReader then hooks the driver's swipe event and
 * starts it. Each swipe travels from the driver's PostData through DataReadEvent to this class's
 * OnReadDataEvent subscribers. When no driver is set, activate, close and the activation check all
 * report success, and the data calls do nothing or return null.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Msr
{
    public class MagStripeReader : IDisposable
    {
        /// <summary>
        /// Passed on to the serial driver only; the other drivers are built without it.
        /// </summary>
        private readonly ILogger _logger;
        public delegate void DeviceActiveDelegate();
        public delegate void ReadDataDelegate(string sTrack1, string sTrack2, string sTrack3);

        public event DeviceActiveDelegate OnDeviceActiveEvent;
        public event ReadDataDelegate OnReadDataEvent;

        /// <summary>
        /// The active driver, or null when the chosen type and model map to none. Only SetType
        /// replaces it, and Dispose clears it.
        /// </summary>
        private MagStripeServer m_MagStripeServer;
        private MagStripeType m_nReaderType;
        private MagStripeModel m_nReaderModel;

        public MagStripeReader(ILogger logger)
        {
            _logger = logger;
        }

        public void SetType(MagStripeType nType, MagStripeModel nModel)
        {
            // Repeating the same type and model keeps the current driver, so a reader that is
            // already open is not replaced. Any change that replaces the driver closes and
            // disposes the old one.
            if (m_MagStripeServer != null && nType == m_nReaderType && nModel == m_nReaderModel)
            {
                return;
            }

            // The type and model are stored before the driver is built, so Type and Model report
            // the request even when the switch below leaves the driver unchanged.
            m_nReaderType = nType;
            m_nReaderModel = nModel;

            MagStripeServer oldServer = m_MagStripeServer;

            switch (nType)
            {
                case MagStripeType.None:
                    {
                        m_MagStripeServer = null;
                        break;
                    }
                case MagStripeType.Serial:
                    {
                        // A serial model outside the two listed cases assigns nothing, so the
                        // previous driver stays in place.
                        switch (nModel)
                        {
                            case MagStripeModel.None:
                                {
                                    m_MagStripeServer = null;
                                    break;
                                }
                            case MagStripeModel.Serial:
                                {
                                    m_MagStripeServer = new GenericSerialMSR(_logger);
                                    break;
                                }
                        }
                        break;
                    }

                case MagStripeType.OPOS:
                    {
                        m_MagStripeServer = new OposMsr();
                        break;
                    }

                case MagStripeType.SDK:
                    {
                        m_MagStripeServer = null;
                        break;
                    }

                case MagStripeType.HID:
                    {
                        // Probes in this order and takes the first device present. The first two
                        // vendor and product pairs match MagTekHID's vendor constant with the
                        // product IDs that MagTekHID and MagtekDynamag accept, and both IDTech
                        // pairs build the same driver. If none is present, the field keeps the
                        // previous driver.
                        if (UsbMSR.IsDevicePresent(2049u, 2) == true)
                        {
                            m_MagStripeServer = new MagTekHID();
                        }
                        else if (UsbMSR.IsDevicePresent(2049u, 17) == true)
                        {
                            m_MagStripeServer = new MagtekDynamag();
                        }
                        else if (UsbMSR.IsDevicePresent(2765u, 1280) == true)
                        {
                            m_MagStripeServer = new IDTechHID();
                        }
                        else if (UsbMSR.IsDevicePresent(2765u, 1296) == true)
                        {
                            m_MagStripeServer = new IDTechHID();
                        }
                        else if (UsbMSR.IsDevicePresent(0x6352, 0x213b) == true)
                        {
                            m_MagStripeServer = new Uic213UHid();
                        }
                        break;
                    }
            }

            // Cleanup runs only when the field now points at a different object, so a driver that
            // was kept is never closed. The handler is removed first, so the old driver's PostData
            // no longer reaches this reader's subscribers.
            if (oldServer != null && !ReferenceEquals(oldServer, m_MagStripeServer))
            {
                oldServer.OnReadDataEvent -= new MagStripeServer.ReadDataDelegate(DataReadEvent);
                if (oldServer.ReaderActivated)
                {
                    oldServer.CloseReader();
                }
                (oldServer as IDisposable)?.Dispose();
            }
        }

        public MagStripeType Type
        {
            get { return m_nReaderType; }
        }

        public MagStripeModel Model
        {
            get { return m_nReaderModel; }
        }

        /// <summary>
        /// With no driver this reports true, which matches ActivateReader and CloseReader, since
        /// both also succeed without a driver.
        /// </summary>
        public bool IsReaderActivated()
        {
            if (m_MagStripeServer == null)
            {
                return true;
            }

            return m_MagStripeServer.ReaderActivated;
        }

        /// <summary>
        /// Forwards a swipe from the driver, and the null check skips the call when nobody has
        /// subscribed.
        /// </summary>
        private void DataReadEvent(string sTrack1, string sTrack2, string sTrack3)
        {
            if (OnReadDataEvent != null)
            {
                OnReadDataEvent(sTrack1, sTrack2, sTrack3);
            }
        }

        private void DeviceActiveEvent()
        {
            if (OnDeviceActiveEvent != null)
            {
                OnDeviceActiveEvent();
            }
        }

        /// <summary>
        /// Each call attaches the DataReadEvent handler to the driver once, so repeated activation
        /// still delivers every swipe a single time.
        /// </summary>
        public bool ActivateReader(MagStripeSettings settings)
        {
            if (m_MagStripeServer == null)
            {
                return true;
            }

            m_MagStripeServer.OnReadDataEvent -= new MagStripeServer.ReadDataDelegate(DataReadEvent);
            m_MagStripeServer.OnReadDataEvent += new MagStripeServer.ReadDataDelegate(DataReadEvent);

            return m_MagStripeServer.ActivateReader(settings);
        }

        public bool CloseReader()
        {
            if (m_MagStripeServer == null)
            {
                return true;
            }

            return m_MagStripeServer.CloseReader();
        }

        /// <summary>
        /// Gets the most recent mag stripe data stored in memory.
        /// </summary>
        /// <returns>The data read from the mag stripe on the card.</returns>
        public string GetMagStripeData()
        {
            // Null when no driver is set. The OPOS driver returns the string its last data event
            // stored.
            return m_MagStripeServer?.GetData();
        }

        /// <summary>
        /// Sets the data stored in memory to the provided string.  This method will not write to the card.
        /// </summary>
        /// <param name="sMagStripeData">The data will be stored in memory.</param>
        public void SetMagStripeData(string sMagStripeData)
        {
            if (m_MagStripeServer != null)
            {
                m_MagStripeServer.SetData(sMagStripeData);
            }
        }

        /// <summary>
        /// Clears out the data store in memory
        /// </summary>
        public void ClearMagStripeData()
        {
            if (m_MagStripeServer != null)
            {
                m_MagStripeServer.ClearData();
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Disposes the driver only if it implements IDisposable, and drops the reference either
        /// way so that later calls take the no-driver paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                (m_MagStripeServer as IDisposable)?.Dispose();
                m_MagStripeServer = null;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
