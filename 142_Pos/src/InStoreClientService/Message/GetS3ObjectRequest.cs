/*
 * Names an S3 object by bucket, key and region. The setters are private, so the three strings come
 * only from the JSON constructor or from Read.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetS3ObjectRequest : RequestBase
    {
        public GetS3ObjectRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetS3ObjectRequest(string bucketName, string key, string region)
        {
            this.BucketName = bucketName;
            this.Key = key;
            this.Region = region;
        }

        public string BucketName { get; private set; }

        public string Key { get; private set; }

        public string Region { get; private set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Reads the strings in the order bucket, key, region, the same order Write emits. They
            // use plain ReadString, not a Null variant.
            this.BucketName = reader.ReadString();
            this.Key = reader.ReadString();
            this.Region = reader.ReadString();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(this.BucketName);
            writer.WriteString(this.Key);
            writer.WriteString(this.Region);
        }
    }
}
