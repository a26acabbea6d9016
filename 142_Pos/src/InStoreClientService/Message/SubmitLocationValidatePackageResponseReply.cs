/*
 * Returns the result status of submitting a location validate package response. The status is
 * written as an Int32 and cast back on read with no range check, so an out-of-range number comes
 * back unchanged.
 */
using Syrator.Foundation;
using ChangesetService.Contracts.ChangesetPackage;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class SubmitLocationValidatePackageResponseReply : ISerialize
    {
        public ResultStatus ResultStatus { get; private set; }

        /// <summary>
        /// Default Constructor. Please do not remove.
        /// </summary>
        public SubmitLocationValidatePackageResponseReply()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SubmitLocationValidatePackageResponseReply(ResultStatus resultStatus)
        {
            ResultStatus = resultStatus;
        }

        void ISerialize.Read(IReader reader)
        {
            ResultStatus = (ResultStatus)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)ResultStatus);
        }
    }
}
