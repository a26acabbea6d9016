/*
 * Creates a RestSharp request for a given endpoint and HTTP method.
 */
using RestSharp;

namespace Pos.Loyalty.Core
{
	public interface IRestRequestFactory
	{
		IRestRequest CreateRestRequest(string endpoint, Method method);
	}
}
