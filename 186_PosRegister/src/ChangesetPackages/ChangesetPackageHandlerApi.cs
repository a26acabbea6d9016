/*
 * Passes changeset package traffic between the register and the changeset service by delegating
 * each call to the shared Windows client interface. Fetching pending packages and submitting
 * publish or validate responses pass arguments and results through unchanged. The two headless
 * request handlers throw NotImplementedException instead.
 */
using ChangesetService.Contracts.ChangesetPackage;
using Pos.Windows;
using System;
using System.Collections.Generic;

namespace Pos.Register.ChangesetPackages
{
    /// <summary>
    /// Register implementation for IChangesetPackageHandlerAPI used to consume changeset settings.
    /// It acts as a channel/pipe for fetching and sending packages between ChangesetService and Register
    /// </summary>
    public class ChangesetPackageHandlerApi : IChangesetPackageHandlerAPI
    {
        /// <summary>
        /// Expression-bodied, so the static PosWindowsClient.ClientInterface is read again on every
        /// call rather than captured when this object is built.
        /// </summary>
        private ClientInterface _clientInterface => PosWindowsClient.ClientInterface;

        /// <summary>
        /// Returns whatever packages the client interface reports as pending for the given business
        /// date; no filtering happens here.
        /// </summary>
        public IEnumerable<ChangesetPackage> GetPendingPublishPackages(DateTime businessDate, ICommonContext args)
        {
            return _clientInterface.GetPendingPublishPackages(businessDate, args);
        }

        public ResultStatus SubmitLocationPublishPackageResponse(ILocationPublishPackageResponse response)
        {
            return _clientInterface.SubmitLocationPublishPackageResponse(response);
        }

        public ResultStatus SubmitLocationValidatePackageResponse(ILocationValidatePackageResponse response)
        {
            return _clientInterface.SubmitLocationValidatePackageResponse(response);
        }

        public ILocationPublishPackageResponse HandleHeadlessLocationPublishPackageRequest(ILocationPublishPackageRequest request)
        {
            //Not supported InStore.
            throw new NotImplementedException("Headless Location Publish Handling can not implemented/used InStore!");
        }

        public ILocationValidatePackageResponse HandleHeadlessLocationValidatePackageRequest(ILocationValidatePackageRequest request)
        {
            //Not supported InStore.
            throw new NotImplementedException("Headless Location Validation Handling can not implemented/used InStore!");
        }
    }
}
