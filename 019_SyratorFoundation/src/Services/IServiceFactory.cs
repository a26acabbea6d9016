/*
 * Builds an IService from an ILoggerFactory through a single creation method.
 */
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Services
{
	public interface IServiceFactory
	{
		IService CreateService( ILoggerFactory loggerFactory );
	}
}
