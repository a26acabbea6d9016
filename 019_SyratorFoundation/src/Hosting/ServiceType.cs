/*
 * Four internal service kinds numbered 0 to 3 in declaration order.
 */
namespace Syrator.Foundation.Hosting
{
	internal enum ServiceType
	{
		Internal,
		Local,
		Surrogate,
		Remote,
	}
}
