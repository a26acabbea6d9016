/*
 * Creates RestSharp clients behind an interface so implementations can be swapped.
 */
using RestSharp;

namespace Pos.Loyalty.Core
{
	public interface ILoyaltyRestClientFactory
	{
		IRestClient CreateRestClient();
	}
}
