/*
 * Fetches an S3 object by a GET on a resource built from the request's region, bucket and key, and
 * returns its content as text. The object arrives as a base64 string inside the response; it is
 * decoded to bytes, decompressed with gzip and read as UTF-8 into S3Data. The two nested classes
 * describe that JSON shape, with the object string held under an "object" property.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Syrator.Foundation;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetS3DataHandler : TerminalRequestHandler<GetS3ObjectRequest, GetS3ObjectReply>
    {
        public GetS3DataHandler(TerminalRequestHandlerArgs<GetS3ObjectRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetS3Resource(Request.Region, Request.BucketName, Request.Key);
        }

        protected override GetS3ObjectReply GetResultFromResponse(IRestResponse response)
        {
            var reply = new GetS3ObjectReply();

            try
            {
                // Convert.FromBase64String throws FormatException on text that is not valid
                // base64; the catch below wraps that exception.
                var fileContentAsBytes = Convert.FromBase64String(GetReply<S3DataEnvelope>(response).ObjectData);
                using (var returnMemoryStream = new MemoryStream(fileContentAsBytes))
                using (var gzipStream = new GZipStream(returnMemoryStream, CompressionMode.Decompress))
                using (var uncompressedMemoryStream = new MemoryStream())
                {
                    // The whole stream is decompressed into memory, so the full uncompressed
                    // object is held at once.
                    gzipStream.CopyTo(uncompressedMemoryStream);
                    // These are the decompressed bytes, which the next line reads as UTF-8.
                    var compressedRequestByteStream = uncompressedMemoryStream.ToArray();
                    reply.S3Data = Encoding.UTF8.GetString(compressedRequestByteStream);
                }
            }
            catch (Exception ex)
            {
                // Any failure in getting the reply, decoding, decompressing or reading it is
                // rethrown as one exception, with the original kept as the inner exception.
                throw new Exception("Failed to obtain, decompress and/or decode S3 data received from ISFS", ex);
            }

            return reply;
        }

        public class S3Data
        {
            [JsonProperty("data")]
            public S3DataEnvelope Data { get; set; }
        }

        public class S3DataEnvelope
        {
            [JsonProperty("object")]
            public string ObjectData { get; set; }
        }
    }
}
