/*
 * Fronts a single barcode reader back end chosen by SetType. Type None gives no server, Serial
 * with model Serial gives a serial port reader, and OPOS gives an OPOS scanner reader. Activation,
 * closing and the current data string are passed through to that server. With no server,
 * ActivateReader, CloseReader and IsReaderActivated report true, GetBarCodeData returns null and
 * the data setters do nothing. SetType must come before ActivateReader, which subscribes
 * DataReadEvent so each scan the server posts is raised again as OnReadDataEvent.
 */
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Hardware.BarCodeReader
{
    public class BarCodeReader : IDisposable
    {
        private readonly ILoggerFactory _loggerFactory;

        // Event to indicate that the barcode hardware has activated itself
        public delegate void DeviceActiveDelegate();
        public event DeviceActiveDelegate OnDeviceActiveEvent;

        // Event to pass the barcode data up the calling chain.
        public delegate void ReadDataDelegate( string data );
        public event ReadDataDelegate OnReadDataEvent;

        private BarCodeReaderType _ReaderType;
        private BarCodeReaderModel _ReaderModel;
        private BarCodeReaderServer _Server = null;

        public BarCodeReader(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException( nameof( loggerFactory ) );
        }

        public void SetType( BarCodeReaderType type, BarCodeReaderModel model )
        {
            // Repeating the current type and model keeps the live server, so a configured and
            // possibly activated reader is not torn down; with no server the switch simply runs
            // again.
            if ( _Server != null && type == _ReaderType && model == _ReaderModel )
            {
                return;
            }

            // Kept so the old server can be released after the replacement is assigned.
            BarCodeReaderServer previous = _Server;
            _ReaderType = type;
            _ReaderModel = model;

            switch ( type )
            {
                case BarCodeReaderType.None:
                {
                    _Server = null;
                    break;
                }
                case BarCodeReaderType.Serial:
                {
                    // Any Serial model other than Serial leaves the previous server in place.
                    switch ( model )
                    {
                        case BarCodeReaderModel.None:
                        {
                            _Server = null;
                            break;
                        }
                        case BarCodeReaderModel.Serial:
                        {
                            _Server = new GenericSerialBarCodeReader( _loggerFactory.CreateLogger<GenericSerialBarCodeReader>() );
                            break;
                        }
                    }
                    break;
                }
                case BarCodeReaderType.OPOS:
                {
                    // The model is not consulted here, but a change of model alone still builds a
                    // new server, because the early return compares both.
                    _Server = new OposBarCodeReader( _loggerFactory.CreateLogger<OposBarCodeReader>() );
                    break;
                }
            }

            // Serial type with model Opos leaves _Server unchanged, so previous equals _Server and
            // is not closed; e.g. going from Serial/Serial to Serial/Opos keeps the open serial
            // reader while Model reports Opos.
            if ( previous != null && previous != _Server )
            {
                // Unhooked before closing so nothing the old server posts during shutdown reaches
                // this reader's subscribers.
                previous.OnReadDataEvent -= DataReadEvent;
                previous.CloseReader();
                ( previous as IDisposable )?.Dispose();
            }
        }

        public BarCodeReaderType Type { get { return _ReaderType; } }

        public BarCodeReaderModel Model { get { return _ReaderModel; } }

        /// <summary>
        /// No configured reader counts as activated, matching ActivateReader's true result for that
        /// case.
        /// </summary>
        public bool IsReaderActivated()
        {
            if ( _Server == null )
            {
                return true;
            }

            return _Server.ReaderActivated;
        }

        /// <summary>
        /// Runs on whatever thread the server posts from, which for the serial reader is its
        /// background read thread while it holds its lock; with no subscribers the scan is dropped.
        /// </summary>
        private void DataReadEvent( string data )
        {
            if ( OnReadDataEvent != null )
            {
                OnReadDataEvent( data );
            }
        }

        private void DeviceActiveEvent()
        {
            if ( OnDeviceActiveEvent != null )
            {
                OnDeviceActiveEvent();
            }
        }

        // Activate the barcode reader hardware
        public bool ActivateReader( BarCodeReaderSettings settings )
        {
            if ( _Server == null )
            {
                return true;
            }

            // Subscribes once, even when activated repeatedly. The server's
            // OnDeviceActive is never wired, so OnDeviceActiveEvent is not raised by activation.
            _Server.OnReadDataEvent -= DataReadEvent;
            _Server.OnReadDataEvent += DataReadEvent;   // Forward the server's read data to our subscribers
            return _Server.ActivateReader( settings );
        }

        public bool CloseReader()
        {
            if ( _Server == null )
            {
                return true;
            }

            return _Server.CloseReader();
        }

        public string GetBarCodeData()
        {
            if ( _Server == null )
            {
                return null;
            }
            return _Server.GetData();
        }

        /// <summary>
        /// Overwrites the server's current data string, which GetBarCodeData then returns.
        /// </summary>
        public void SetMagStripeData( string magStripeData )
        {
            if ( _Server != null )
            {
                _Server.SetData( magStripeData);
            }
        }

        public void ClearMagStripeData()
        {
            if ( _Server != null )
            {
                _Server.ClearData();
            }
        }

        public void Dispose()
        {
            Dispose( true );
        }
        
        /// <summary>
        /// Disposes the server only if it implements IDisposable; the serial reader closes itself
        /// there when it is active.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                ( _Server as IDisposable )?.Dispose();
                _Server = null;
            }
        }
    }
}
