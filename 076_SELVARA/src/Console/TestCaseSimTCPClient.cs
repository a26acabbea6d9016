using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace SELVARA.Console
{
    /// <summary>
    /// A Dictionary that holds a given Ip:Port and data type that will be simulated (Host, Device, ...)
    /// </summary>
    public class SimSocketsList : Dictionary<string, string>
    {
    }


    /// <summary>
    /// A class to represent various peripheral devices that we may or may not have
    /// attached to the system.
    /// </summary>
    public class TestCaseSimTCPClient : TcpClient
    {
        #region Static Objects

        // This is a shared static list of simulated sockets (Ip:Port) with a data type (Host, Device, ...)
        protected static SimSocketsList _SimSocketsList = new SimSocketsList();


        /// <summary>
        /// Add a Ip:Port to the simulate list for a given data type (Host, Device, ...)
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool AddSimSocket( string ip, int iport, TestCaseData.DataType dt )
        {
            // The port is turned into a string first so that the key is the same "ip:port" text
            // used by the string overload and the simulated client.
            return AddSimSocket( ip, BaseRout.DefaultValue( iport ), dt );
        }
        
        public static bool AddSimSocket( string ip, string port, TestCaseData.DataType dt )
        {
            string key = ip + ":" + port;
            string value = dt.ToString();
            // A key that is already present keeps its dramemex type; adding it again is silently
            // ignored.
            if ( !_SimSocketsList.ContainsKey( key ) )
            {
                _SimSocketsList.Add( key, value );

                // If we are simulating this data type, log it
                if ( (DebugTrace.DebugHostSimulate && (dt == TestCaseData.DataType.Host) ) ||
                      (DebugTrace.DebugDeviceSimulate && ( dt == TestCaseData.DataType.Device ) ) )
                    BaseRout.node_sys_log( Error_Number_SELVARA_Enum.Trace_Message_Entry, "TestRunner " + dt + " Simulate: Add " + value + "=" + key + " socket to SimSocketsList" );
            }

            // This always returns true, even when the key was already there.
            return true;
        } // AddSimSocket



        /// <summary>
        /// Determine if an ip:port related socket pair is in the simulate list for a given data object
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns>true = is within simulate list, false = is not</returns>
        public static bool ContainsSimSocket( string ip, int iport )
        {
            return ContainsSimSocket( ip, BaseRout.DefaultValue( iport ) );
        }

        public static bool ContainsSimSocket( string ip, string port )
        {
            string key = ip + ":" + port;
            string val = string.Empty;
            // A match is reported whatever the data type; the simulate flags only decide whether
            // it is logged.
            if ( _SimSocketsList.TryGetValue( key, out val ) )
            {
                // If we are simulating this data type, log it
                if ( ( DebugTrace.DebugHostSimulate && ( val == TestCaseData.DataType.Host.ToString() ) ) ||
                     ( DebugTrace.DebugDeviceSimulate && ( val == TestCaseData.DataType.Device.ToString() ) ) )
                    BaseRout.node_sys_log( Error_Number_SELVARA_Enum.Trace_Message_Entry, "TestRunner " + val + " Simulate: Found " + val + "=" + key + " socket in SimSocketsList" );

                return true;
            }

            return false;
        } // ContainsSimSocket

        /// <summary>
        /// Determine if a socket is a simulated socket
        /// </summary>
        /// <param name="sHnd"></param>
        /// <returns></returns>
        public static bool IsSimSocket( TcpClient sHnd )
        {
            TestCaseSimTCPClient scs = sHnd as TestCaseSimTCPClient;
            // Only the runtime type matters; a simulated client counts as a sim socket even if its
            // ip:port is not in the list.
            return ( scs != null );
        }


        #endregion Static Objects


        #region Member Data

        protected string _IpAddr;                       // Ip address of this socket
        protected string _PortNum;                      // Port number of this socket

        #endregion Member Data


        #region Constructors

        public TestCaseSimTCPClient( string ipAddr, string port )
        {
            _IpAddr = ipAddr;
            _PortNum = port;
        }

        public TestCaseSimTCPClient( string ipAddr, int iPort )
        {
            _IpAddr = ipAddr;
            _PortNum = BaseRout.DefaultValue( iPort );
        }

        #endregion Constructors


        #region Public Classes and Methods

        public bool IsConnected
        {
            get
            {
                string key = _IpAddr + ":" + _PortNum;
                string val = string.Empty;
                // A listed ip:port always reports connected, even though no real connection was
                // made.
                if ( _SimSocketsList.TryGetValue( key, out val ) )
                {
                    return true;
                }
                else
                    return this.Connected;
            }
        }

        /// <summary>
        /// This hides TcpClient.GetStream rather than overriding it, so a call through a TcpClient
        /// reference always gets the real stream.
        /// </summary>
        public NetworkStream GetStream()
        {
            string key = _IpAddr + ":" + _PortNum;
            string val = string.Empty;
            if ( _SimSocketsList.TryGetValue( key, out val ) )
            {
                // If we are simulating this data type, log it
                if ( ( DebugTrace.DebugHostSimulate && ( val == TestCaseData.DataType.Host.ToString() ) ) ||
                     ( DebugTrace.DebugDeviceSimulate && ( val == TestCaseData.DataType.Device.ToString() ) ) )
                    BaseRout.node_sys_log( Error_Number_SELVARA_Enum.Trace_Message_Entry, "TestRunner " + val + " Simulate: Found " + val + "=" + key + " socket in SimSocketsList.  Returning null for GetStream()." );

                // Callers must check for null before reading or writing on a simulated socket.
                return null;
            }
            else
                return base.GetStream();
        }

        #endregion Public Classes and Methods
    }
}
