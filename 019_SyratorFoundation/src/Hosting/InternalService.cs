/*
 * Wraps the HostService as the Internal-type service at Defines.HostServiceInstanceId.
 * ServiceManager always adds it first.
 */
using Microsoft.Extensions.Logging;

using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal class InternalService : InProcessService
	{
		#region Constructors

		internal InternalService(HostService service, ILoggerFactory loggerFactory)
			: base(ServiceType.Internal, Defines.HostServiceInstanceId, service, loggerFactory)
		{
		}

		#endregion
	}
}
