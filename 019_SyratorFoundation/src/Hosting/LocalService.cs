/*
 * Wraps a service loaded from an assembly. ServiceManager uses the settings Id as its instance id.
 */
using Microsoft.Extensions.Logging;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal class LocalService : InProcessService
	{
		#region Constructors

		internal LocalService(byte instanceId, IService service, ILoggerFactory loggerFactory)
			: base(ServiceType.Local, instanceId, service, loggerFactory)
		{
		}

		#endregion
	}
}
