/*
 * Holds S3 object data as a string, with no serialization code of its own.
 */
namespace Pos.InStoreClientService.Message
{
    public class GetS3ObjectReply
    {
        public string S3Data { get; set; }
    }
}
