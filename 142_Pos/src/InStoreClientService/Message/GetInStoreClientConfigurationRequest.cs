/*
 * Requests the in-store client configuration, adding no fields to the base request.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
	
    public class GetInStoreClientConfigurationRequest : RequestBase
	{
		public GetInStoreClientConfigurationRequest()
		{
		}
	}
}
