// Stand-in for Amazon SQS: a small queue service on loopback that answers the AWS JSON protocol the
// SQS client of the AWS SDK speaks (POST with X-Amz-Target "AmazonSQS.<Action>"). It keeps queues in
// memory: create, look up, list, send, receive (with long polling and a visibility timeout), delete
// a message, delete a queue. Message and attribute checksums are computed as the client verifies them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Aws
{
    public sealed class SqsService : IDisposable
    {
        private const string Account = "000000000000";
        private static readonly TimeSpan VisibilityTimeout = TimeSpan.FromSeconds(30);

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, List<StoredMessage>> _queues = new Dictionary<string, List<StoredMessage>>();

        private sealed class StoredMessage
        {
            public string Id;
            public string Body;
            public JObject Attributes;
            public string ReceiptHandle;
            public DateTime InvisibleUntil;
        }

        public SqsService(int port)
        {
            ServiceUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(ServiceUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string ServiceUrl { get; }

        public string CreateQueue(string name)
        {
            lock (_queues)
            {
                if (!_queues.ContainsKey(name)) _queues[name] = new List<StoredMessage>();
            }
            return QueueUrl(name);
        }

        /// <summary>How many messages the queue holds, received or not.</summary>
        public int Count(string name)
        {
            List<StoredMessage> queue;
            lock (_queues) queue = _queues[name];
            lock (queue) return queue.Count;
        }

        private string QueueUrl(string name) => ServiceUrl + Account + "/" + name;

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var action = (context.Request.Headers["X-Amz-Target"] ?? string.Empty).Replace("AmazonSQS.", string.Empty);
            var request = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
            JObject response;
            var status = 200;
            try
            {
                response = Handle(action, request);
            }
            catch (KeyNotFoundException)
            {
                status = 400;
                response = new JObject { ["__type"] = "com.amazonaws.sqs#QueueDoesNotExist", ["message"] = "The specified queue does not exist." };
            }
            catch (NotSupportedException)
            {
                status = 400;
                response = new JObject { ["__type"] = "com.amazonaws.sqs#InvalidAction", ["message"] = "Action " + action + " is not supported." };
            }
            var bytes = Encoding.UTF8.GetBytes(response.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/x-amz-json-1.0";
            context.Response.Headers["x-amzn-RequestId"] = Guid.NewGuid().ToString();
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private List<StoredMessage> Queue(JObject request)
        {
            var url = (string)request["QueueUrl"] ?? string.Empty;
            var name = url.Substring(url.LastIndexOf('/') + 1);
            lock (_queues) return _queues[name];
        }

        private JObject Handle(string action, JObject request)
        {
            switch (action)
            {
                case "CreateQueue":
                    return new JObject { ["QueueUrl"] = CreateQueue((string)request["QueueName"]) };
                case "GetQueueUrl":
                    lock (_queues)
                    {
                        var name = (string)request["QueueName"];
                        if (!_queues.ContainsKey(name)) throw new KeyNotFoundException();
                        return new JObject { ["QueueUrl"] = QueueUrl(name) };
                    }
                case "ListQueues":
                    lock (_queues)
                    {
                        var prefix = (string)request["QueueNamePrefix"] ?? string.Empty;
                        return new JObject { ["QueueUrls"] = new JArray(_queues.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).Select(QueueUrl)) };
                    }
                case "DeleteQueue":
                    lock (_queues) _queues.Remove(((string)request["QueueUrl"]).Split('/').Last());
                    return new JObject();
                case "SendMessage":
                    return Send(Queue(request), request);
                case "ReceiveMessage":
                    return Receive(Queue(request), request);
                case "DeleteMessage":
                    var queue = Queue(request);
                    lock (queue) queue.RemoveAll(m => m.ReceiptHandle == (string)request["ReceiptHandle"]);
                    return new JObject();
                default:
                    throw new NotSupportedException();
            }
        }

        private static JObject Send(List<StoredMessage> queue, JObject request)
        {
            var message = new StoredMessage
            {
                Id = Guid.NewGuid().ToString(),
                Body = (string)request["MessageBody"],
                Attributes = request["MessageAttributes"] as JObject,
            };
            lock (queue)
            {
                queue.Add(message);
                Monitor.PulseAll(queue);
            }
            var response = new JObject { ["MessageId"] = message.Id, ["MD5OfMessageBody"] = Md5(Encoding.UTF8.GetBytes(message.Body)) };
            if (message.Attributes != null && message.Attributes.Count > 0) response["MD5OfMessageAttributes"] = AttributesMd5(message.Attributes);
            return response;
        }

        private static JObject Receive(List<StoredMessage> queue, JObject request)
        {
            var max = (int?)request["MaxNumberOfMessages"] ?? 1;
            // MaxNumberOfMessages and WaitTimeSeconds are used as given here, while Amazon SQS
            // rejects values above 10 and above 20.
            var deadline = DateTime.UtcNow.AddSeconds((int?)request["WaitTimeSeconds"] ?? 0);
            var wantsAttributes = request["MessageAttributeNames"] is JArray names && names.Count > 0;
            var taken = new List<StoredMessage>();
            lock (queue)
            {
                while (true)
                {
                    var now = DateTime.UtcNow;
                    taken = queue.Where(m => m.InvisibleUntil <= now).Take(max).ToList();
                    if (taken.Count > 0 || now >= deadline) break;
                    Monitor.Wait(queue, deadline - now);
                }
                foreach (var m in taken)
                {
                    m.ReceiptHandle = Guid.NewGuid().ToString("N");
                    // Every received message is hidden for a fixed 30 seconds; Amazon SQS uses the
                    // queue's visibility timeout and lets a VisibilityTimeout in the request
                    // override it, which this stub ignores.
                    m.InvisibleUntil = DateTime.UtcNow + VisibilityTimeout;
                }
            }
            var messages = new JArray();
            foreach (var m in taken)
            {
                var item = new JObject
                {
                    ["MessageId"] = m.Id,
                    ["ReceiptHandle"] = m.ReceiptHandle,
                    ["Body"] = m.Body,
                    ["MD5OfBody"] = Md5(Encoding.UTF8.GetBytes(m.Body)),
                };
                // Any non-empty MessageAttributeNames returns all of a message's attributes here,
                // whereas Amazon SQS returns only the names asked for unless All is given.
                if (wantsAttributes && m.Attributes != null && m.Attributes.Count > 0)
                {
                    item["MessageAttributes"] = m.Attributes;
                    item["MD5OfMessageAttributes"] = AttributesMd5(m.Attributes);
                }
                messages.Add(item);
            }
            return new JObject { ["Messages"] = messages };
        }

        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create()) return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
        }

        /// <summary>The attribute checksum: each attribute by name order, length-prefixed name, type, transport byte and value.</summary>
        private static string AttributesMd5(JObject attributes)
        {
            using (var buffer = new MemoryStream())
            {
                foreach (var attribute in attributes.Properties().OrderBy(p => p.Name, StringComparer.Ordinal))
                {
                    var value = (JObject)attribute.Value;
                    var dataType = (string)value["DataType"];
                    Write(buffer, Encoding.UTF8.GetBytes(attribute.Name));
                    Write(buffer, Encoding.UTF8.GetBytes(dataType));
                    if (value["BinaryValue"] != null)
                    {
                        buffer.WriteByte(2);
                        Write(buffer, Convert.FromBase64String((string)value["BinaryValue"]));
                    }
                    else
                    {
                        buffer.WriteByte(1);
                        Write(buffer, Encoding.UTF8.GetBytes((string)value["StringValue"]));
                    }
                }
                return Md5(buffer.ToArray());
            }
        }

        private static void Write(Stream stream, byte[] data)
        {
            var length = BitConverter.GetBytes(data.Length);
            if (BitConverter.IsLittleEndian) Array.Reverse(length);
            stream.Write(length, 0, 4);
            stream.Write(data, 0, data.Length);
        }

        public void Dispose() => _listener.Close();
    }
}
