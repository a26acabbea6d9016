/*
 * Factory whose single method creates a RequestProcessor.
 */
using Pos.InStoreClientService.Hosting;

namespace Pos.Register.Service
{
    public interface IRequestProcessorFactory
    {
        RequestProcessor CreateRequestProcessor();
    }
}
