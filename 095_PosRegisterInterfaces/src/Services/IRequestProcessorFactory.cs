/*
 * Declares a factory making an IRequestProcessor through parameterless CreateRequestProcessor.
 */
using Pos.InStoreClientService.Hosting;

namespace Pos.Register.Interfaces.Services {
    public interface IRequestProcessorFactory {
        IRequestProcessor CreateRequestProcessor();
    }
}
