/*
 * Reads a barcode scanner on a serial port opened at 9600 baud, 8 data bits, no parity and one
 * stop bit, with DTR and RTS raised. ActivateReader opens the port under LockObject, starts a
 * background thread that polls ReadExisting and joins chunks into one scan, then raises the
 * device-active notification. CloseReader sets ShutDown, waits for that thread and closes the
 * port. Each scan goes to subscribers through PostData while LockObject is held, the same lock the
 * data accessors take. The stored data string changes only through SetData and ClearData, not
 * through scans.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Syrator.Hardware
{
    internal class GenericSerialBarCodeReader : BarCodeReaderServer, IDisposable
    {
        private object _LockObject;

        private DateTime m_dtOpenTime;

        private  string _previousIOException;

        private Thread m_ReadPortThread;

        private SerialPort m_SerialPort;

        public string Port { get; set; }

        public bool ShutDown { get; set; }

        public object LockObject { get { return _LockObject; } set { _LockObject = value; } }

        public SerialPort serialPort
        {
            get
            {
                return m_SerialPort;
            }

            set
            {
                m_SerialPort = value;
            }
        }

        public GenericSerialBarCodeReader( ILogger<GenericSerialBarCodeReader> logger ) : base( logger )
        {
            ShutDown = false;
            _LockObject = new object();
            m_SerialPort = new SerialPort();
            // Created but not started; WaitForSwipeEvent starts it or swaps in a new one.
            m_ReadPortThread = new Thread( ReadPortThread ) { IsBackground = true, Priority = ThreadPriority.Normal, Name = "ReadPort thread" };
        }

        /// <summary>
        /// Either returns true with the port open or throws, and the exception carries on out of
        /// ActivateReader.
        /// </summary>
        internal bool OpenReader()
        {
            bool IsOpen = false;

            while ( !IsOpen )
            {
                bool RetryCom = false;
                // Port holds the number from the settings, so a Port of 3 gives the name COM3.
                serialPort.PortName = "COM" + Port;
                serialPort.BaudRate = 9600;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Handshake = Handshake.None;
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
                
                try
                {
                    serialPort.Open();

                    IsOpen = true;
                }
                catch( IOException exception )
                {
                    RetryCom = true;
                    Logger?.LogError( "IO EXCEPTION COMPORT FAILED\nException Message: " + exception?.Message );

                    //Cannot open port
                    throw new Exception( "Unable to open com port " + serialPort.PortName + "." );
                }
                catch ( UnauthorizedAccessException )
                {
                    RetryCom = true;
                    //Port already in use
                    throw new Exception( serialPort.PortName + " already in use." );
                }
                catch (Exception e)
                {
                    RetryCom = true;
                    throw new Exception( e.ToString() );
                }

                if ( RetryCom )
                {
                    Thread.Sleep( 1000 );
                }
            }

            m_dtOpenTime = DateTime.Now;

            return true;
        }

        private void ReadPortThread()
        {
            string sData = string.Empty;

            while ( true )
            {
                int retry = 0;
                // One pass of this loop gathers one scan: each poll with data resets retry to 0,
                // and each empty poll adds one and sleeps 10 ms. The loop therefore ends after
                // four quiet polls in a row, roughly 40 ms plus read time.
                do
                {
                    // Checked on every poll, so the thread stops soon after CloseReader; text
                    // gathered but not yet posted is dropped.
                    if ( ShutDown )
                    {
                        return;
                    }

                    string sPort = null;
                    try
                    {
                        if ( !serialPort.IsOpen )
                        {
                            serialPort.Open();
                        }
                        sPort = m_SerialPort.ReadExisting();

                    }
                    catch ( IOException exception )
                    {
                        // Logs an IOException only when its message differs from the last one
                        // logged, so a failure that repeats on every poll is logged once.
                        if ( _previousIOException != exception.Message )
                        {
                            _previousIOException = exception.Message;
                            Logger?.LogCritical( exception.Message, exception );
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError( ex, ex.Message );
                    }

                    // Only the first character is tested: a chunk starting with a code of 128 or
                    // above is thrown away and counts as a quiet poll.
                    if ( !string.IsNullOrEmpty( sPort ) && ( sPort[0] < 128 ) )
                    {
                        retry = 0;
                        sData += sPort;
                    }
                    else
                    {
                        retry++;
                        Thread.Sleep( 10 );
                    }

                } while ( retry <= 3 );

                // Text of two characters or fewer is neither posted nor cleared, so it is prefixed
                // to the next scan; e.g. "AB" followed by "123" is posted as "AB123".
                if ( sData.Length > 2 )
                {
                    // Subscribers run on this thread with LockObject held, so GetData or SetData
                    // called from another thread waits until they return.
                    lock ( LockObject )
                    {
                        PostData( sData );
                    }
                    sData = string.Empty;
                }
            }
        }

        public override bool ActivateReader( BarCodeReaderSettings settings )
        {
            // An active reader is not reopened; the settings are ignored and true is returned.
            if ( ReaderActivated )
            {
                return ReaderActivated;
            }

            lock ( LockObject )
            {
                Port = settings.Port.ToString();
                if ( OpenReader() )
                {
                    ReaderActivated = true;

                    // A Thread can be started only once, so a fresh read thread is made when
                    // activating again after CloseReader.
                    WaitForSwipeEvent();

                    NotifyDeviceActive();
                }
            }

            return ReaderActivated;
        }

        public override void WaitForSwipeEvent()
        {
            // Only an unstarted thread is reused, such as the one built in the constructor on
            // first activation.
            if ( m_ReadPortThread.ThreadState != ThreadState.Unstarted )
            {
                m_ReadPortThread = new Thread( ReadPortThread ) { IsBackground = true, Priority = ThreadPriority.Normal, Name = "ReadPort thread" };
            }
            // Cleared before starting; otherwise a thread started after CloseReader would see
            // ShutDown and return at once.
            ShutDown = false;
            m_ReadPortThread.Start();
        }

        public override bool CloseReader()
        {
            ShutDown = true;

            // Waits up to 100 times 10 ms, about one second, for the read thread to notice
            // ShutDown.
            for ( int i = 0; i < 100; i++ )
            {
                if ( m_ReadPortThread.IsAlive )
                {
                    Thread.Sleep( 10 );
                }
            }

            if ( m_ReadPortThread.IsAlive )
            {
                m_ReadPortThread.Abort();
            }

            serialPort.Close();

            ReaderActivated = false;

            return true;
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

        public void Dispose()
        {
            Dispose( true );
        }

        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // An active reader is closed first so the read thread stops before the port is
                // disposed.
                if ( ReaderActivated )
                {
                    CloseReader();
                }
                m_SerialPort.Dispose();
                m_SerialPort = null;
            }
        }

        public override bool IsDummyReader()
        {
            return false;
        }

    }
}
