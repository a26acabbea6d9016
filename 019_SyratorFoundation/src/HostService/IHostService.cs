/*
 * Declares host session calls for beginning a session from client info, setting group ids,
 * subscribing to one event or all of them, disconnecting a client by Guid, and ending the session,
 * each with a timeout.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Foundation.HostService
{
	public interface IHostService
	{
		BeginSessionResult BeginSession( BeginSessionClientInfo clientInfo, int timeout = Defines.DefaultRequestTimeout );
		void               DisconnectClient( Guid clientId, ClientDisconnectReason reason, int timeout = Defines.DefaultRequestTimeout );
		/// <summary>
		/// This default is the literal 1000, while every other call here defaults to
		/// Defines.DefaultRequestTimeout.
		/// </summary>
		void               EndSession( int timeout = 1000 );
		void               SetSessionGroupIds( List< Guid > groupIds, int timeout = Defines.DefaultRequestTimeout );
		void               SubscribeAllEvents( byte serviceInstanceId, bool subscribe, int timeout = Defines.DefaultRequestTimeout );
		void               SubscribeEvent( byte serviceInstanceId, byte eventId, bool subscribe, int timeout = Defines.DefaultRequestTimeout );
	}
}
