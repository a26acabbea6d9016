// Stand-in for Amazon Kinesis Data Streams: a stream service on loopback that answers the JSON 1.1
// protocol the Kinesis client speaks (POST with X-Amz-Target "Kinesis_20131202.PutRecord" or
// ".PutRecords") and keeps every record's data, per stream, in the order it was put.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Kinesis
{
    public sealed class KinesisService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private long _sequenceNumber;

        public KinesisService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ServiceUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(ServiceUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string ServiceUrl { get; }

        /// <summary>The data of the records put, by stream name.</summary>
        public ConcurrentDictionary<string, BlockingCollection<byte[]>> Streams { get; } = new ConcurrentDictionary<string, BlockingCollection<byte[]>>();

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                JObject reply;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    // The signature is never checked, while real Kinesis rejects requests that
                    // fail Signature Version 4.
                    reply = Handle(context.Request.Headers["X-Amz-Target"], JObject.Parse(reader.ReadToEnd()));
                }

                var body = Encoding.UTF8.GetBytes(reply.ToString());
                context.Response.StatusCode = reply["__type"] == null ? 200 : 400;
                context.Response.ContentType = "application/x-amz-json-1.1";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private JObject Handle(string target, JObject request)
        {
            // A stream comes into being on its first put, while real Kinesis answers
            // ResourceNotFoundException for a stream that was never created.
            var stream = Streams.GetOrAdd((string)request["StreamName"] ?? string.Empty, _ => new BlockingCollection<byte[]>());
            switch (target)
            {
                case "Kinesis_20131202.PutRecord":
                    return Put(stream, request);
                case "Kinesis_20131202.PutRecords":
                    var results = ((JArray)request["Records"]).Select(i => Put(stream, (JObject)i)).ToArray();
                    return new JObject { ["FailedRecordCount"] = 0, ["Records"] = new JArray(results) };
                default:
                    return new JObject { ["__type"] = "UnknownOperationException", ["message"] = target };
            }
        }

        private JObject Put(BlockingCollection<byte[]> stream, JObject record)
        {
            stream.Add(Convert.FromBase64String((string)record["Data"]));
            return new JObject
            {
                ["SequenceNumber"] = Interlocked.Increment(ref _sequenceNumber).ToString(),
                ["ShardId"] = "shardId-000000000000",
            };
        }

        public void Dispose() => _listener.Close();
    }
}
