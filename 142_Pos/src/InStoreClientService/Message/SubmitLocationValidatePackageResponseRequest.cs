/*
 * Carries a location validate package response as a request. The JSON constructor copies only
 * Context and Status from any ILocationResponseCommon into a fresh
 * LocationValidatePackageResponse, so other data on the argument is dropped. The serialized form
 * is the base fields followed by that one object.
 */
using Syrator.Foundation;
using ChangesetService.Contracts.ChangesetPackage;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class SubmitLocationValidatePackageResponseRequest : RequestBase
    {
        public LocationValidatePackageResponse  LocationValidatePackageResponse { get; set; }

        /// <summary>
        /// Default Constructor. Please do not remove.
        /// </summary>
        public SubmitLocationValidatePackageResponseRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SubmitLocationValidatePackageResponseRequest(ILocationResponseCommon locationValidatePackageResponse)
        {
            // The request holds its own instance, so later reassignment of the caller's Context or
            // Status does not affect it.
            LocationValidatePackageResponse = new LocationValidatePackageResponse
            {
                Context = locationValidatePackageResponse.Context,
                Status = locationValidatePackageResponse.Status
            };
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            LocationValidatePackageResponse = reader.ReadObject<LocationValidatePackageResponse>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(LocationValidatePackageResponse);
        }
    }
}
