/*
 * Creates a RestSharp request for a relative endpoint and HTTP method; a null endpoint fails the
 * guard.
 */
using Pos.Loyalty.Core;
using Pos.Utilities;
using RestSharp;

namespace Pos.Loyalty.Relevant
{
    public class RelevantRestRequestFactory : IRestRequestFactory
    {
        public IRestRequest CreateRestRequest(string endpoint, Method method)
        {
            Guard.ArgumentNotNull(endpoint, "endpoint");
            return new RestRequest(endpoint, method);
        }
    }
}
