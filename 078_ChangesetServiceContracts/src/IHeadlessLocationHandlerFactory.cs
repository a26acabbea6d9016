/*
 * Declares a factory for location publish and validate request handlers, both answering with an
 * AckMessage, plus an Initialize step.
 */
using ChangesetService.Contracts.ChangesetPackage;

namespace ChangesetService.Contracts
{
    public interface IHeadlessLocationHandlerFactory
    {
        IHeadlessLocationHandler<ILocationPublishPackageRequest, AckMessage> CreateHeadlessLocationPublishRequestHandler();
        IHeadlessLocationHandler<ILocationValidatePackageRequest, AckMessage> CreateHeadlessLocationValidateRequestHandler();
        void Initialize();
    }
}
