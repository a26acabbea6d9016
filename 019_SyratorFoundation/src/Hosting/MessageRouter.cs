/*
 * Routes messages between clients and services inside the host. Heartbeats are answered at once on
 * the calling thread, while requests and replies are handled on the thread pool. Requests reach
 * only in-process services, which are called synchronously with MessageSource.Current set to the
 * sender. Replies are sent only to client senders. Events go to connected clients, in-process
 * services or virtual clients. Each reader taken from BufferManager is released once it has been
 * used, except the one handed to a virtual client. Initialize must run before any path that logs,
 * because the logger factory is static.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;

using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal static class MessageRouter
	{
		#region Methods

		internal static void Initialize(ILoggerFactory loggerFactory)
		{
			_loggerFactory = loggerFactory;
		}

		/// <summary>
		/// Always returns a reply. A missing service gives an UnknownServiceException reply, and a
		/// null result becomes an UnexpectedException reply. A null result comes from an
		/// unrecognized request, a serialization failure or a service that is not in-process.
		/// </summary>
		internal static Reply InvokeRequest(Request request, int timeout)
		{
			return RouteRequestCore(request) ?? new Reply(new UnexpectedException());
		}

		/// <summary>
		/// Reads the reply payload as a T. The reply data is released once a reader over its buffer
		/// exists, and that reader is returned to BufferManager after T is read.
		/// </summary>
		internal static T InvokeRequest<T>(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
			where T : ISerialize, new()
		{
			var replyData = InvokeRequestCore(serviceId, requestId, requestData, timeout);

			var reader = BufferManager.AcquireReader(replyData.Buffer, replyData.Length);
			replyData.Release();
			var reply = reader.ReadObject<T>();
			BufferManager.Release(reader);

			return reply;
		}

		internal static void InvokeRequest(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
		{
			InvokeRequestCore(serviceId, requestId, requestData, timeout);
		}

		/// <summary>
		/// Throws instead of returning error replies: UnknownServiceException for an unknown Guid,
		/// UnexpectedException for a null routed reply, and the service's own exception when the
		/// reply carries one. The request data is released as soon as a reader over it is acquired,
		/// and that reader is released after routing.
		/// </summary>
		internal static IReplyData InvokeRequestCore(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
		{
			var service = ServiceManager.GetService(serviceId);
			if (service == null)
				throw new UnknownServiceException();

			var dataReader = BufferManager.AcquireReader(requestData.Buffer, requestData.Length);
			requestData.Release();

			var request = new Request(service.InstanceId, requestId, null) { DataReader = dataReader };
			var reply = RouteRequestCore(request);
			BufferManager.Release(dataReader);

			if (reply == null)
				throw new UnexpectedException();

			if (reply.Exception != null)
				throw reply.Exception;

			return reply.ReplyData;
		}

		/// <summary>
		/// Addresses the reply to the request's sender and gives it a message id matching the
		/// request. Only client senders are sent the reply, but the reply data and the request
		/// reader are released in every case.
		/// </summary>
		private static void PrepareAndRouteReply(Reply reply, RequestBase request)
		{
			reply.Destination = request.Source;
			ReplyManager.SetMessageId(reply, request);

			// Route Reply if Destination is a Client
			if (request.Source is Client)
				RouteReply(reply);

			// Release ReplyData if it exists
			if (reply.ReplyData != null)
				reply.ReplyData.Release();

			// Release DataReader
			BufferManager.Release(request.DataReader);
		}

		/// <summary>
		/// Heartbeats take the reply path with an empty Reply and are not queued. Requests and
		/// replies run on a pool thread, and any other message type is ignored.
		/// </summary>
		internal static void Route(Message message)
		{
			// Heartbeat
			if (message.Type == MessageType.Heartbeat)
			{
				PrepareAndRouteReply(new Reply(), message as Heartbeat);
				return;
			}

			ThreadPool.QueueUserWorkItem(i =>
			{
				switch (message.Type)
				{
					case MessageType.Request:
						RouteRequest(message as Request);
						break;

					case MessageType.Reply:
						RouteReply(message as Reply);
						break;
				}
			});
		}

		/// <summary>
		/// Events to a disconnected client are dropped. A service destination that is not
		/// in-process receives nothing. Any destination that is neither a Client nor a Service is
		/// treated as a virtual client and is given a reader on the event, which this method does
		/// not release.
		/// </summary>
		internal static void RouteEvent(Event evt)
		{
			// Event
			if (evt.Destination is Client)
			{
				var client = (Client)evt.Destination;
				if (!client.IsDisconnected)
					ClientManager.SendAsync(client, evt);
			}
			else if (evt.Destination is Service)
			{
				var service = (Service)evt.Destination;

				// In Process
				if (service is InProcessService)
				{
					var inProcessService = (InProcessService)service;
					// The source is cast to Service, so an event reaching an in-process service
					// must come from a service.
					var source = (Service)evt.Source;
					var eventData = evt.EventData;
					var dataReader = eventData == null ? null : BufferManager.AcquireReader(eventData.Buffer, eventData.Length);

					// Errors thrown by the receiving service are logged, not propagated, and the
					// reader is released in every case.
					try
					{
						inProcessService.Service.InvokeEvent(source.Id, evt.EventId, dataReader);
					}
					catch (Exception exception)
					{
						var message = string.Format("Unexpected exception routing event {0} to {1} service", evt.EventId.ToString(), service.Name);
						_loggerFactory.CreateLogger(typeof(MessageRouter)).LogError(exception, message);
					}
					finally
					{
						if (dataReader != null)
							BufferManager.Release(dataReader);
					}
				}
			}
			else
			{
				// Virtual Client
				var virtualClient = evt.Destination as VirtualClient;
				var eventData = evt.EventData;
				var dataReader = eventData == null ? null : BufferManager.AcquireReader(eventData.Buffer, eventData.Length);
				evt.DataReader = dataReader;
				virtualClient.InvokeEvent(evt);
			}
		}

		/// <summary>
		/// Sends only to client destinations. Failures are logged rather than thrown, so they never
		/// escape the pool thread or the reply preparation that calls this.
		/// </summary>
		private static void RouteReply(Reply reply)
		{
			try
			{
				// Reply
				if (reply.Destination is Client)
					ClientManager.SendAsync((Client)reply.Destination, reply);
			}
			catch (Exception exception)
			{
				_loggerFactory.CreateLogger(typeof(MessageRouter)).LogError(exception, "Unhandled exception routing reply");
			}
		}

		/// <summary>
		/// A null reply sends nothing back. It comes from an unrecognized request, a serialization
		/// failure or a service that is not in-process.
		/// </summary>
		private static void RouteRequest(Request request)
		{
			var reply = RouteRequestCore(request);
			if (reply != null)
				PrepareAndRouteReply(reply, request);
		}

		/// <summary>
		/// Calls an in-process service synchronously and converts its result. An ExceptionContainer
		/// becomes an error reply. UnrecognizedMessage and SerializationException report a client
		/// sender as invalid and return null. Any other exception is logged, and the reply carries
		/// an UnexpectedException instead of the original.
		/// </summary>
		private static Reply RouteRequestCore(Request request)
		{
			Reply reply;
			var service = ServiceManager.GetService(request.ServiceInstanceId);

			// Service exists
			if (service == null)
				reply = new Reply(new UnknownServiceException());
			else
			{
				// In Process
				if (service is InProcessService)
				{
					var inProcessService = (InProcessService)service;

					// Service expects MessageSource to be set for each Request
					MessageSource.Current = request.Source;

					try
					{
						var replyData = inProcessService.Service.InvokeRequest(request.RequestId, request.DataReader);
						if (replyData is ExceptionContainer)
							reply = new Reply(((ExceptionContainer)replyData).Exception);
						else if (replyData is UnrecognizedMessage)
						{
							if (request.Source is Client)
							{
								ClientManager.InvalidMessage(
									(Client)request.Source,
									InvalidMessageReason.UnknownRequest,
									request.RequestId,
									_loggerFactory.CreateLogger(typeof(ClientManager)));
							}

							return null;
						}
						else
							reply = new Reply((IReplyData)replyData);
					}
					catch (SerializationException serializationException)
					{
						if (request.Source is Client)
						{
							ClientManager.InvalidMessage(
								(Client)request.Source,
								InvalidMessageReason.SerializationFailed,
								serializationException,
								_loggerFactory.CreateLogger(typeof(ClientManager)));
						}

						return null;
					}
					catch (Exception exception)
					{
						var message = string.Format("Unexpected exception routing request {0} to {1} service", request.RequestId.ToString(), service.Name);
						_loggerFactory.CreateLogger(typeof(MessageRouter)).LogError(exception, message);

						exception = new UnexpectedException();
						reply = new Reply(exception);
					}

					// Reset MessageSource
					MessageSource.Current = null;
				}
				else
					reply = null;
			}

			return reply;
		}

		#endregion

		#region Fields

		private static ILoggerFactory _loggerFactory;

		#endregion
	}
}
