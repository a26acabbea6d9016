/*
 * Abstract base for listeners that receive payment device messages at an IP address and port. The
 * constructor validates its inputs and builds the endpoint once. It also exposes two wait handles
 * that start unsignaled, plus XML helpers that turn parse or deserialize failures into logged
 * warnings and null results.
 */
using System;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public abstract class PaymentDeviceListener : IPaymentDeviceListener, IDisposable
    {
        /// <summary>
        /// Starts unsignaled and is released by Dispose(true).
        /// </summary>
        private readonly ManualResetEvent _initializedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Protected so subclasses can signal and wait on it. It starts unsignaled.
        /// </summary>
        protected readonly ManualResetEvent AllDone = new ManualResetEvent(false);
        private readonly ILogger<PaymentDeviceListener> _logger;
        protected ILoggerFactory LoggerFactory;

        protected PaymentDeviceListener(ILoggerFactory loggerFactory, IPAddress ipAddress, int port)
        {
            // Both null checks run before the endpoint is built, so IpEndpoint is never built from
            // a null address.
            LoggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<PaymentDeviceListener>();
            IpAddress = ipAddress ?? throw new ArgumentNullException(nameof(ipAddress));
            Port = port;
            IpEndpoint = new IPEndPoint(IpAddress, Port);
            // Set to New here and nothing can change it later, because the property has only a
            // getter.
            FlowType = PaymentDeviceFlowType.New;
        }

        public IPAddress IpAddress { get; }

        public IPEndPoint IpEndpoint { get; }

        public int Port { get; }

        public PaymentDeviceFlowType FlowType { get; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _initializedEvent?.Dispose();
            }
        }

        /// <summary>
        /// Any exception, such as a root element that does not match T, is logged as a warning and
        /// turned into null, so callers must check for null.
        /// </summary>
        protected T FromXml<T>(XDocument xDocument) where T : class
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(xDocument.CreateReader());
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Only XmlException is caught. A null string makes XDocument.Parse throw
        /// ArgumentNullException, which reaches the caller.
        /// </summary>
        protected XDocument ParseXml(string requestString)
        {
            try
            {
                return XDocument.Parse(requestString);
            }
            catch (XmlException exception)
            {
                _logger.LogWarning(exception, exception.Message);
                return null;
            }
        }
    }
}
