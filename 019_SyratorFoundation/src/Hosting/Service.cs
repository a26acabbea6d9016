/*
 * Base for every hosted service. It holds the service type, the byte instance id and a new random
 * ClientInstanceId, tracks whether Initialize has completed, and acts as the service's channel to
 * the host. Channel requests forward to MessageRouter. Events and subscriptions go to
 * SubscriptionManager with this service as source and subscriber. As a message source it reports a
 * single group, Guid.Empty.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation.Connections;
using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal abstract class Service
		: IChannel,
		  IDisposable,
		  IMessageSource
	{
		#region Constructors
		
		protected internal Service(ServiceType type, byte instanceId)
		{
			Type = type;
			InstanceId = instanceId;
			ClientInstanceId = Guid.NewGuid();
		}

		#endregion

		#region Methods

		#region IDisposable Members

		private void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Repeat calls return early, and Dispose(bool) performs no work.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposed)
				return;

			Dispose(true);
			GC.SuppressFinalize(this);
			_isDisposed = true;
		}

		#endregion

		/// <summary>
		/// The flag is set only after InitializeCore returns. A service that throws therefore stays
		/// uninitialized, and ServiceManager.Terminate skips it.
		/// </summary>
		internal void Initialize()
		{
			InitializeCore();
			_initialized = true;
		}

		T IChannel.InvokeRequest<T>(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
		{
			return MessageRouter.InvokeRequest<T>(serviceId, requestId, requestData, timeout);
		}

		void IChannel.InvokeRequest(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
		{
			MessageRouter.InvokeRequest(serviceId, requestId, requestData, timeout);
		}

		void IChannel.RaiseEvent(byte eventId, EventTarget target, IEventData eventData)
		{
			SubscriptionManager.Raise(this, eventId, target, eventData);
		}

		void IChannel.SubscribeAllEvents(Guid serviceId, bool subscribe)
		{
			// The target is looked up by Guid, and an unknown Guid passes null to
			// SubscriptionManager.
			var service = ServiceManager.GetService(serviceId);
			if (subscribe)
				SubscriptionManager.Add(service, this);
			else
				SubscriptionManager.Remove(service, this);
		}

		void IChannel.SubscribeEvent(Guid serviceId, byte eventId, bool subscribe)
		{
			var service = ServiceManager.GetService(serviceId);
			if (subscribe)
				SubscriptionManager.Add(service, this, eventId);
			else
				SubscriptionManager.Remove(service, this, eventId);
		}

		internal void Terminate()
		{
			TerminateCore();
			_initialized = false;
		}

		protected abstract void InitializeCore();

		protected abstract void TerminateCore();

		#endregion

		#region Properties

		public Guid ClientInstanceId { get; }

		HashSet<Guid> IMessageSource.GroupIds
		{
			// Builds a new one-element set on every read.
			get { return new HashSet<Guid>(new[] { Guid.Empty }); }
		}

		internal abstract Guid Id { get; }

		Guid IMessageSource.Id
		{
			get { return Id; }
		}

		internal byte InstanceId { get; }

		string IMessageSource.Name
		{
			get { return Name; }
		}

		internal abstract string Name { get; }

		public bool Initialized
		{
			get { return _initialized; }
		}

		internal ServiceType Type { get; }

		#endregion

		#region Fields

		private bool _initialized;
		private bool _isDisposed;

		#endregion
	}
}
