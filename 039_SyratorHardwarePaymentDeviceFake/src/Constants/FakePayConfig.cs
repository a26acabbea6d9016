namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Fake Pay config constants
    /// </summary>
    public static class FakePayConfig
    {
        /// <summary>
        /// Freeway client service config name
        /// </summary>
        public const string FreewayClientConfig = @"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayClientService.exe.config";

        /// <summary>
        /// Freeway server service config name
        /// </summary>
        public const string FreewayServerConfig = @"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayServerService.exe.config";

        /// <summary>
        /// Freeway lane config name
        /// </summary>
        public const string FreewayLaneConfig = @"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\LaneConfig.xml";

        /// <summary>
        /// Windows service - Freedom Pay Freeway Commerce Connect Client service
        /// </summary>
        public const string FCCClient_ServiceName = "FCCClientSvc";

        /// <summary>
        /// Windows service - Freedom Pay Freeway Commerce Connect Server
        /// </summary>
        public const string FCCServer_ServiceName = "FCCServerSvc";

        /// <summary>
        /// Freeway client service config section
        /// </summary>
        public const string FreewayClientConfigSetting_MultiLaneMode = "multiLaneMode";

        /// <summary>
        /// Freeway client service config section
        /// </summary>
        public const string FreewayClientConfigSetting_UseBluetoothDevices = "useBluetoothDevices";

        /// <summary>
        /// Freeway client service config section
        /// </summary>
        public const string FreewayClientConfigSetting_UseIPDevices = "useIPDevices";

        /// <summary>
        /// Freeway client service config section
        /// </summary>
        public const string FreewayClientConfigSetting_FreewayUrl = "freewayUrl";

        /// <summary>
        /// Freeway client service config section
        /// </summary>
        public const string FreewayClientConfigSetting_CardStorUrl = "cardStorUrl";

        /// <summary>
        /// Freeway server service config section
        /// </summary>
        public const string FreewayServerConfigSetting_FreewayServer = "freewayServer";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_WorkstationId = "workstationId";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_LaneId = "id";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_DeviceTerminalId = "deviceTerminalId";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_SerialNumber = "serialNumber";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_MacAddress = "macAddress";

        /// <summary>
        /// Freeway Lane config - lane section
        /// </summary>
        public const string LaneAttribute_DeviceType = "deviceType";

        /// <summary>
        /// UAT URL root
        /// </summary>
        public const string FakePay_UAT_URL_root = "cs.uat.freedompay.com";

        /// <summary>
        /// Lane3000
        /// </summary>
        public const string FakePay_SupportedDevice_Lane3000 = "L3000";

        /// <summary>
        /// Lane7000
        /// </summary>
        public const string FakePay_SupportedDevice_Lane7000 = "L7000";

        /// <summary>
        /// The three FakePay_SupportedDevice values repeat the strings in FakePayDeviceModel
        /// ("L3000", "L7000", "L2500i"). A model string that is compared against one list will only
        /// match the other if both lists are kept the same. Any new or renamed model has to be
        /// changed in both classes, or a device may be seen as supported in one place and unknown
        /// in the other.
        /// </summary>
        public const string FakePay_SupportedDevice_Lane2500i = "L2500i";
    }
}
