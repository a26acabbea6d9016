using System;

namespace SELVARA.Lib
{
	/// <summary>
	/// Abstracts a single connection: Connect must succeed before Read or Send, and Disconnect
	/// releases it.
	/// </summary>
	public interface IPrivoZo
	{
        ///<summary>Read input from the current connections InputStream</summary>
        string Read();

        /// <summary>Sends the outData as a string to the current connections OutputStream if connection exist</summary>
        /// <param name="outData">a string containing data to send</param>
        /// <returns>True if the current connection exist and we were able to successfully send the string contents</returns>
        bool Send(string outData);

        /// <summary>Calls the Connect method in effect, which attempt a connect using the settings if the connect passes we return true
        /// else we return false</summary>
        /// <returns>True if connection was successful False if there was a problem</returns>
        bool Connect();

        /// <summary>The default action disconnects any almost active connection releases the connection</summary>
        void Disconnect();


        /// <summary>
        /// The port used by the connection.
        /// </summary>
        int PortNumber { get; }

        /// <summary>
        /// The current Internet Servuice Provider in use at the time of establishing the connection
        /// It is blank whenever there is no connection
        /// </summary>
        string Current_ISP_Connected { get;}

        /// <summary>
        /// Return the version of a derived class of IPrivoZo
        /// </summary>
        string Version { get; }

        /// <summary>
        /// When set the connection status is periodocally queried to ensure that its a clean
        /// connection state and is restable for reading and writing, WHen false its assumed that the Read() and Send() has the robustness
        /// such that it covers statign connected
        /// </summary>
        bool QueryConnStatusOnEachRead { get; set; }

        /// <summary>
        /// Checks the current Active reader connection stream to see if bytes are available
        /// </summary>
        int DataAvailable { get; }

        /// <summary>
        /// Is the current connection a secure schannel ssl connection
        /// </summary>
        bool IsSSL { get;  }

        /// <summary>Is the System Instantiated</summary>
        bool IsInitialized { get;}

        /// <summary>
        /// When true, the implementation connects and disconnects around each exchange instead of
        /// holding one connection open.
        /// </summary>
        bool IsConnectDisconnectMode { get;}

        /// <summary>
        /// Sets or Gets time in ms to wait when attempting to establish connection
        /// </summary>
        int ConnectTimeout { set;get;}
    }
}
