/*
 * Handles the host's built-in requests: starting a session, disconnecting a client, setting
 * session group ids and event subscriptions. MessageRouter sets MessageSource.Current before
 * calling a service, so handlers find the calling client there. ProcessRequest maps each numeric
 * request id to a typed call. BeginSession returns the instance ids of the non-internal services
 * and starts the client receiving, either at once or after a secure handshake; in both cases it
 * raises event 0. Event 1 reports a disconnected client. The constructor stores itself in the
 * static Instance, so the most recently created instance is the one returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

using Syrator.Foundation.Connections;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal class HostService : Syrator.Foundation.Services.Service
	{
		#region Nested types

		public delegate void ClientConnected();

		public delegate void ClientDisconnected(ClientInfo clientInfo);

		#endregion

		#region Constructors

		internal HostService(ILoggerFactory loggerFactory)
			: base(new Guid("{8D334C2D-A9C1-45bf-BAAB-F2F864983CD1}"), "Internal")
		{
			_instance = this;
			LoggerFactory = loggerFactory;
		}

		#endregion

		#region Methods

		protected override ILoggerFactory GetLoggerFactory()
		{
			return LoggerFactory;
		}

		/// <summary>
		/// Returns null because this service has no settings of its own to load.
		/// </summary>
		protected override Settings LoadSettings()
		{
			return null;
		}

		#endregion

		#region Properties

		internal static HostService Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Fields

		private static HostService _instance;

		#endregion

		#region Requests

		[Request(Id = 0)]
		public BeginSessionResult BeginSession(BeginSessionClientInfo clientInfo)
		{
			// The request source is cast to IClient, so this handler expects to be called for a
			// client request.
			var client = (IClient)MessageSource.Current;
			client.BeginSession(clientInfo);

			var instanceIds = new Dictionary<Guid, byte>();
			// Internal services are left out, so the reply maps only other services' Guids to
			// their byte instance ids.
			foreach (var service in ServiceManager.GetServices().Where(i => i.Type != ServiceType.Internal))
				instanceIds.Add(service.Id, service.InstanceId);

			var securityMode = client.SecurityMode;
			// A client with no security mode, or with a protocol version below 2, starts receiving
			// now. For example, a version 1 client skips securing even when a mode is set.
			// Otherwise, receiving and the connected event wait for SecureAsyncCallback, which
			// runs after this reply is sent.
			if (securityMode == SecurityMode.None || clientInfo.ProtocolVersion < 2)
			{
				client.Receive(true);
				RaiseClientConnected();
			}
			else
				client.BeginSecureAfterSend(SecureAsyncCallback);

			return new BeginSessionResult(2, instanceIds, securityMode);
		}

		public void DisconnectClient(Guid clientId, ClientDisconnectReason reason)
		{
			ClientManager.Disconnect(clientId, reason, LoggerFactory.CreateLogger(typeof(ClientManager)));
		}

		[Request(Timeout = 1000)]
		public void EndSession()
		{
		}

		public void SetSessionGroupIds(List<Guid> groupIds)
		{
			((IClient)MessageSource.Current).SetGroupIds(groupIds);
		}

		[Request(Id = 3)]
		public void SubscribeAllEvents(byte serviceInstanceId, bool subscribe)
		{
			var service = ServiceManager.GetService(serviceInstanceId);
			if (subscribe)
				SubscriptionManager.Add(service, MessageSource.Current);
			else
				SubscriptionManager.Remove(service, MessageSource.Current);
		}

		public void SubscribeEvent(byte serviceInstanceId, byte eventId, bool subscribe)
		{
			var service = ServiceManager.GetService(serviceInstanceId);
			if (subscribe)
				SubscriptionManager.Add(service, MessageSource.Current, eventId);
			else
				SubscriptionManager.Remove(service, MessageSource.Current, eventId);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Decodes the request payload for each id and calls the matching handler. Only
		/// BeginSession produces reply data; the other handlers return null. An unmatched id
		/// returns UnrecognizedMessage, which MessageRouter reports to a client sender as an
		/// unknown request.
		/// </summary>
		protected override object ProcessRequest(ushort requestId, IReader requestData)
		{
			switch (requestId)
			{
				case 0:
					return new ReplyData(BeginSession(requestData.ReadObject<BeginSessionClientInfo>()));

				case 1:
					var disconnectClientRequest = requestData.ReadObject<DisconnectClientRequest>();
					DisconnectClient(disconnectClientRequest._clientId, disconnectClientRequest._reason);
					return null;

				case 2:
					EndSession();
					return null;

				case 4:
					var setSessionGroupIdsRequest = requestData.ReadObject<SetSessionGroupIdsRequest>();
					SetSessionGroupIds(setSessionGroupIdsRequest._groupIds);
					return null;

				case 3:
					var subscribeAllEventsRequest = requestData.ReadObject<SubscribeAllEventsRequest>();
					SubscribeAllEvents(subscribeAllEventsRequest._serviceInstanceId, subscribeAllEventsRequest._subscribe);
					return null;

				case 5:
					var subscribeEventRequest = requestData.ReadObject<SubscribeEventRequest>();
					SubscribeEvent(subscribeEventRequest._serviceInstanceId, subscribeEventRequest._eventId, subscribeEventRequest._subscribe);
					return null;
			}

			return new Syrator.Foundation.Services.UnrecognizedMessage();
		}

		#endregion

		#region Events

		private void RaiseClientConnected()
		{
			RaiseEvent(0, null);
		}

		private void RaiseClientDisconnected(ClientInfo clientInfo)
		{
			var eventData = new EventData(clientInfo);
			RaiseEvent(1, eventData);
		}

		/// <summary>
		/// Finishes a secured BeginSession. If the handshake failed, the client neither starts
		/// receiving nor raises the connected event.
		/// </summary>
		private void SecureAsyncCallback(IClient client, bool result)
		{
			if (result)
			{
				client.Receive(true);
				RaiseClientConnected();
			}
		}

		#endregion

		/// <summary>
		/// Raises event 1 for a client that has gone. A client in exactly one group reports that
		/// group's id; a client with zero or several groups reports Guid.Empty.
		/// </summary>
		internal void ReportClientDisconnected(IClient client)
		{
			var groupIds = client.GroupIds;

			var groupId = groupIds.Count == 1 ? groupIds.Single() : Guid.Empty;
			RaiseClientDisconnected(new ClientInfo(client.Id, groupId));
		}
	}
}
