/*
 * An empty class named like an interface; ServiceInfo derives from it.
 */
namespace Syrator.Foundation.Services
{
	public class IServiceInfo
	{
	}
}
