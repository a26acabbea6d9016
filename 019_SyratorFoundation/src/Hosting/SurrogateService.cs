/*
 * Wraps a surrogate as a Surrogate-type in-process service, using an instance id chosen by
 * ServiceManager.
 */
using Microsoft.Extensions.Logging;

using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal class SurrogateService : InProcessService
	{
		internal SurrogateService(byte instanceId, IService service, ILoggerFactory loggerFactory)
			: base(ServiceType.Surrogate, instanceId, service, loggerFactory)
		{
		}
	}
}
