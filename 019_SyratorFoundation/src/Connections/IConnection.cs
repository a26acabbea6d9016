/*
 * Declares a connection that is driven by Connect, Disconnect and Terminate, reports its progress
 * through the connecting, connected, disconnecting, disconnected and reconnect-failed events, and
 * passes incoming events to EventReceived. Requests name a byte serviceInstanceId (0 to 255) and a
 * ushort requestId (0 to 65535), and they carry an IRequestData with a timeout.
 */
using Syrator.Foundation.Messages;
using System;

namespace Syrator.Foundation.Connections
{
	public interface IConnection : IDisposable
	{
		string Address { get; set; }
		bool AllowReconnect { get; set; }
		bool Available { get; }

		event EventHandler< ConnectEventArgs    > Connected;
		event EventHandler                        Connecting;
		event EventHandler< DisconnectEventArgs > Disconnected;
		event EventHandler                        Disconnecting;
		event EventHandler< EventReceivedEventArgs > EventReceived;
		event EventHandler                        ReconnectFailed;

		void Connect();
		void Disconnect( DisconnectReason options );
		void EnableHeartbeat();
		void Initialize();
		/// <summary>
		/// The generic form requires T : ISerialize, new(), so a T can be constructed for the
		/// reply; the other form returns nothing.
		/// </summary>
		T    InvokeRequest< T >( byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout ) where T : ISerialize, new();
		void InvokeRequest( byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout );
		bool Receive();
		bool Secure( SecurityMode securityMode );
		void Terminate();
	}
}
