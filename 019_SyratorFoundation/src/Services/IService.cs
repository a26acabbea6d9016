/*
 * Declares a service that receives an IInitializeArgs carrying an IChannel, answers requests by
 * ushort id with an object, takes events by byte id from a source Guid, and has a Terminate call.
 */
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Foundation.Services
{
	public interface IInitializeArgs
	{
		IChannel Channel { get; }
	}

	public interface IService
	{
		Guid   Id   { get; }
		string Name { get; }

		void Initialize( IInitializeArgs args );
		void InvokeEvent( Guid sourceId, byte eventId, IReader eventData );
		/// <summary>
		/// The result is typed object, so any reply type can be returned.
		/// </summary>
		object InvokeRequest( ushort requestId, IReader requestData );
		void Terminate();
	}
}
