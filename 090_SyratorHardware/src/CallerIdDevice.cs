using Syrator;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    public class CallerIdDevice
    {
        public delegate void CalledIdEventDelegate(CallerIdData data);
        public event CalledIdEventDelegate OnCalledIdDeviceEvent;
        private readonly ILogger _logger;
        private CallerIdType _deviceType;
        private CallerIdServer _server;

        /// <summary>
        /// Initializes a new instance of the CallerIdDevice class.
        /// </summary>
        public CallerIdDevice(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Accept a CallerIdType parameter that specifies what type of
        /// device this is (CTI 2045 or 2050 or CalledIdEmulator) and stores
        /// it off (creating the type of server).
        /// </summary>
        public void SetType(CallerIdType type)
        {
            // A second call with the same type keeps the existing server; any other type replaces
            // it without closing the previous one.
            if (_server != null)
                if (type == _deviceType)
                    return;

            _deviceType = type;

            switch (type)
            {
                case CallerIdType.None:
                    // With None there is no server, so Initialize does nothing and Close reports
                    // success.
                    _server = null;
                    break;
                case CallerIdType.Emulator:
                    _server = new CalledIdEmulator(_logger);
                    break;
                case CallerIdType.Rochelle2045:
                    _server = new Rochelle2045(_logger);
                    break;
                case CallerIdType.Rochelle2050:
                    _server = new Rochelle2050(_logger);
                    break;
            }
        }

        /// <summary>
        /// Relays each server event to this device's subscribers; with no subscribers the data is
        /// dropped.
        /// </summary>
        private void CalledIdDeviceEvent(CallerIdData data)
        {
            if (OnCalledIdDeviceEvent != null)
                OnCalledIdDeviceEvent(data);
        }

        /// <summary>
        /// Initialize the settings and opens up the hardware port.
        /// </summary>
        public void Initialize(CallerIdSettings settings)
        {
            if (_server == null)
                return;
            // Subscribing before Initialize lets events raised while the server starts up reach
            // listeners.
            _server.OnReadDataEvent += CalledIdDeviceEvent;
            _server.Initialize(settings);
        }

        /// <summary>
        /// Closes the Caller Id service, closing ports, releasing resources,
        /// unregistering events, etc.
        /// </summary>
        public bool Close()
        {
            if (_server == null)
                return true;
            // Unsubscribing before Close means nothing raised during shutdown is forwarded.
            _server.OnReadDataEvent -= CalledIdDeviceEvent;
            return _server.Close();
        }
    }
}
