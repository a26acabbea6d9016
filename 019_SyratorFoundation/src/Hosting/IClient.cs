/*
 * Declares a hosted client as an IMessageSource that carries session state and offers calls to
 * begin and end a session, set group ids, receive, secure after a send, and terminate.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation.Connections;
using Syrator.Foundation.HostService;

namespace Syrator.Foundation.Hosting
{
	public interface IClient : IMessageSource
	{
		Guid?          ConnectedClientId { get; }
		bool           IsDisconnected    { get; }
		SecurityMode   SecurityMode      { get; }

		/// <summary>
		/// The callback receives the client itself and a bool.
		/// </summary>
		void BeginSecureAfterSend( Action< IClient, bool > callback );
		void BeginSession( BeginSessionClientInfo clientInfo );
		void EndSession();
		bool Receive( bool autoContinue );
		void SetGroupIds( IEnumerable< Guid > groupIds );
		void Terminate();
	}
}
