/*
 * Sends one XML request to a payment device over TCP and reads back one XML reply. Initialize
 * stores the host and base port, and it must run before SendRequest because nothing else sets
 * them. SendRequest picks the base port or the next one up and takes the lock for that port type,
 * which all instances share. It then connects with a time limit, writes the request and rebuilds
 * the reply through ReadDocument. The connect wait is per-instance state: the first attempt waits
 * 20 seconds and every later attempt waits 3 seconds.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    internal class VeriFonePointPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IVeriFonePointPaymentDeviceHardwareClient
    {
        #region Fields

        /// <summary>
        /// Connect wait in milliseconds used after this instance's first connection attempt,
        /// whether that attempt succeeded or timed out.
        /// </summary>
        private const int TransactionConnectTimeout = 3000;

        /// <summary>
        /// Connect wait in milliseconds for the first attempt only; the constructor seeds
        /// _connectTimeout with it.
        /// </summary>
        private const int InitializationTimeTimeout = 20000;

        /// <summary>
        /// Current connect wait; starts at 20000 and drops to 3000 once SendRequest has tried to
        /// connect.
        /// </summary>
        private int _connectTimeout;

        /// <summary>
        /// Applied to the socket only when the caller asks for it; otherwise TcpClient's default of
        /// 0 leaves reads without a time limit.
        /// </summary>
        private const int ReceiveTimeout = 10000;

        private const int SendTimeout = 10000;

        private string _hostname;

        private ushort _port;

        /// <summary>
        /// Static, so two client instances using the same port type still take turns; the lock is
        /// per port type, not per host.
        /// </summary>
        private static readonly object _primaryPortLock = new object();

        private static readonly object _secondaryPortLock = new object();

        #endregion

        #region Constructors

        public VeriFonePointPaymentDeviceHardwareClient(ILogger logger)
                : base(logger)
        {
            _connectTimeout = InitializationTimeTimeout;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the lock object that SendRequest holds for the whole connect, send and receive
        /// exchange, so other code taking the same object is kept off that port meanwhile.
        /// </summary>
        public object CommunicationPortLock(CommunicationPortType portType)
        {
            switch (portType)
            {
                case CommunicationPortType.Primary:
                    return _primaryPortLock;

                case CommunicationPortType.Secondary:
                    return _secondaryPortLock;

                default:
                    throw new NotSupportedException($"{portType} is not supported");
            }
        }

        public void Initialize(string hostname, ushort port)
        {
            _hostname = hostname;
            _port = port;
        }

        /// <summary>
        /// Copies exactly one top-level element from the socket into a new XDocument and returns as
        /// soon as that element closes, so the read does not block waiting for bytes after the
        /// reply. Only elements, their attributes and text are copied; comments, CDATA and other
        /// node types are dropped. For &lt;R&gt;&lt;A&gt;1&lt;/A&gt;&lt;/R&gt; the level goes 1, 2,
        /// 1, 0 and the loop stops on &lt;/R&gt;.
        /// </summary>
        private XDocument ReadDocument(XmlReader xmlReader)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                int nestingLevel = 0;
                while (xmlReader.Read())
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            writer.WriteStartElement(xmlReader.Name);
                            writer.WriteAttributes(xmlReader, false);
                            if (xmlReader.IsEmptyElement)
                            {
                                writer.WriteEndElement();
                            }
                            else
                            {
                                nestingLevel++;
                            }
                            break;

                        case XmlNodeType.Text:
                            writer.WriteString(xmlReader.Value);
                            break;

                        case XmlNodeType.EndElement:
                            nestingLevel--;
                            writer.WriteEndElement();
                            break;
                    }

                    // Stops right after the root's end tag, or right after an empty root element
                    // such as <X/>.
                    if (nestingLevel == 0 && (xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.IsEmptyElement))
                    {
                        break;
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Fragment conformance lets the reply be read as a fragment, not a full document, and
        /// CloseInput false leaves the network stream open when the reader is disposed.
        /// </summary>
        private static readonly XmlReaderSettings _xmlReaderSettings = new XmlReaderSettings
                                                                       {
                                                                                   CloseInput = false,
                                                                                   ConformanceLevel = ConformanceLevel.Fragment,
                                                                                   IgnoreWhitespace = true
                                                                       };

        private static readonly XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings
                                                                       {
                                                                                   Encoding = Encoding.UTF8,
                                                                                   OmitXmlDeclaration = true
                                                                       };

        /// <summary>
        /// If sending or receiving fails and getLastTransaction returns a document, that document
        /// is returned in place of the reply; otherwise the original exception is rethrown. Connect
        /// timeouts are thrown before this fallback and are never recovered; swallowPortTimeoutException returns an empty document for them instead.
        /// </summary>
        public XDocument SendRequest(XDocument document, CommunicationPortType portType, bool useReceiveTimeout = false, Func<XDocument> getLastTransaction = null, bool swallowPortTimeoutException = false)
        {
            // Stays empty unless a reply or a last-transaction document replaces it; a swallowed
            // connect timeout returns it as is.
            var pdocument = new XDocument();
            LogInformation("Verifone - Request:" + Environment.NewLine + document);
            // The secondary port is the configured port plus one, e.g. 5015 gives 5016.
            var portNumber = _port;
            if (portType == CommunicationPortType.Secondary)
            {
                portNumber++;
            }

            var sw = new Stopwatch();
            lock (CommunicationPortLock(portType))
            {
                // Runs while the lock is held, so successive requests on one port are at least
                // half a second apart; the stopwatch starts afterwards, so the logged time leaves
                // the pause out.
                Thread.Sleep(500);
                sw.Start();

                using (var client = new TcpClient())
                {
                    // attempt to connect to the payment device
                    var asyncResult = client.BeginConnect(_hostname, portNumber, null, null);
                    // BeginConnect with a wait handle bounds the connect time; on expiry the using
                    // block disposes the half-open client.
                    if (!asyncResult.AsyncWaitHandle.WaitOne(_connectTimeout))
                    {
                        LogInformation($"Verifone - Timeout {_connectTimeout}ms while connecting to payment device {_hostname}:{portNumber}");
                        // The wait drops to 3000 ms even after a timeout, so a retry gives up
                        // sooner.
                        _connectTimeout = TransactionConnectTimeout;
                        // A swallowed timeout answers with an empty document, which the device reads as a failure.
                        if (swallowPortTimeoutException) return pdocument;
                        throw new TimeoutException();
                    }

                    _connectTimeout = TransactionConnectTimeout;
                    // EndConnect sits outside the try below, so a failed connection throws
                    // straight to the caller without the last-transaction fallback.
                    client.EndConnect(asyncResult);
                    LogDiagnostic($"Verifone - Connection successful to payment device {_hostname}:{portNumber}");

                    // client - server send/ receive
                    using (var networkStream = client.GetStream())
                    {
                        try
                        {
                            // Sending is always bounded at 10 seconds; receiving is bounded only
                            // when useReceiveTimeout is set.
                            client.SendTimeout = SendTimeout;
                            if (useReceiveTimeout)
                            {
                                client.ReceiveTimeout = ReceiveTimeout;
                            }

                            // Disposing the writer flushes the request, and by default it does not
                            // close the stream, so the reply can still be read from it.
                            using (var writer = XmlWriter.Create(networkStream, _xmlWriterSettings))
                            {
                                document.WriteTo(writer);
                                LogDiagnostic($"Verifone - Request document sent to payment device at {_hostname}:{portNumber}");
                            }

                            using (var reader = XmlReader.Create(networkStream, _xmlReaderSettings))
                            {
                                pdocument = ReadDocument(reader);
                                LogInformation($@"Verifone - Response:{Environment.NewLine}{pdocument}");
                            }
                        }
                        catch (Exception exception)
                        {
                            // A socket timeout on a NetworkStream surfaces as an IOException;
                            // other failures get the general message.
                            if (exception is System.IO.IOException)
                            {
                                LogError("Verifone - Receive timeout exception in " + $"{SendTimeout}ms for send/ receive:" + NL + exception + NL);
                            }
                            else
                            {
                                LogError("Verifone - Send/ receive exception:" + NL + exception + NL);
                            }

                            // The callback runs on this thread while the port lock is held;
                            // because lock is reentrant, it may itself call SendRequest on the
                            // same port type.
                            var lastTransaction = getLastTransaction != null ? getLastTransaction() : null;
                            if (lastTransaction != null)
                            {
                                pdocument = lastTransaction;
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
            }

            // Not reached when an exception leaves the lock, so failed calls log no duration.
            sw.Stop();
            LogDiagnostic("Verifone - Completed SendRequest in " + sw.ElapsedMilliseconds.ToString("N0") + "ms");
            return pdocument;
        }

        #endregion
    }
}
