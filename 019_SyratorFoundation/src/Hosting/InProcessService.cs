/*
 * Adapts an IService running in the host process to the Service base. InitializeCore gives the
 * wrapped service an InitializeArgs whose channel is this adapter, so the service's requests and
 * events flow back through Service. TerminateCore forwards to the wrapped service, and Id and Name
 * come from it. MessageRouter checks for this type before calling a service directly.
 */
using System;
using Microsoft.Extensions.Logging;

using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal abstract class InProcessService : Service
	{
		#region Constructors

		protected internal InProcessService(ServiceType type, byte instanceId, IService service, ILoggerFactory loggerFactory)
			: base(type, instanceId)
		{
			_service = service;
			_loggerFactory = loggerFactory;
		}

		#endregion

		#region Methods

		protected override void InitializeCore()
		{
			var args = new InitializeArgs(this, _loggerFactory);
			Service.Initialize(args);
		}

		protected override void TerminateCore()
		{
			Service.Terminate();
		}

		#endregion

		#region Properties

		internal override Guid Id
		{
			get { return _service.Id; }
		}

		internal override string Name
		{
			get { return _service.Name; }
		}

		internal IService Service
		{
			get { return _service; }
		}

		#endregion

		#region Fields

		private readonly IService _service;
		private readonly ILoggerFactory _loggerFactory;

		#endregion
	}
}
