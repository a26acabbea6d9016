/*
 * Carries a location publish package response as a request. The JSON constructor accepts any
 * ILocationResponseCommon and copies only its Context and Status into a new
 * LocationPublishPackageResponse, so any other data on the argument is dropped. Write and Read
 * then move that object after the base fields.
 */
using Syrator.Foundation;
using ChangesetService.Contracts.ChangesetPackage;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class SubmitLocationPublishPackageResponseRequest : RequestBase
    {
        public LocationPublishPackageResponse LocationPublishPackageResponse { get; set; }

        /// <summary>
        /// Default Constructor. Please do not remove.
        /// </summary>
        public SubmitLocationPublishPackageResponseRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SubmitLocationPublishPackageResponseRequest(ILocationResponseCommon locationPublishPackageResponse)
        {
            // Because a new instance is built here, reassigning the argument's Context or Status
            // afterwards does not change the request.
            LocationPublishPackageResponse = new LocationPublishPackageResponse
            {
                Context = locationPublishPackageResponse.Context,
                Status = locationPublishPackageResponse.Status
            };
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            LocationPublishPackageResponse = reader.ReadObject<LocationPublishPackageResponse>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(LocationPublishPackageResponse);
        }
    }
}
