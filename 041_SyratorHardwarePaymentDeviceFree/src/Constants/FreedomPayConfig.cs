/*
 * Holds fixed file paths, Windows service names, config setting keys, lane attribute names, a
 * gateway host and device model codes for the FreedomPay Freeway setup. These are plain string
 * constants with no logic, so callers compare against or look up these exact values.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
	public static class FreedomPayConfig
	{
		/// <summary>
		/// These three paths sit under Program Files; the 64Bit constants below point at the same
		/// three file names under Program Files (x86).
		/// </summary>
		public const string FreewayClientConfig32BitLocation = "C:\\Program Files\\FreedomPay\\FreewayCommerceConnect\\FreeWayClientService.exe.config";
		public const string FreewayServerConfig32BitLocation = "C:\\Program Files\\FreedomPay\\FreewayCommerceConnect\\FreeWayServerService.exe.config";
		public const string FreewayLaneConfig32BitLocation = "C:\\Program Files\\FreedomPay\\FreewayCommerceConnect\\LaneConfig.xml";

		public const string FreewayClientConfig64BitLocation = "C:\\Program Files (x86)\\FreedomPay\\FreewayCommerceConnect\\FreeWayClientService.exe.config";
		public const string FreewayServerConfig64BitLocation = "C:\\Program Files (x86)\\FreedomPay\\FreewayCommerceConnect\\FreeWayServerService.exe.config";
		public const string FreewayLaneConfig64BitLocation = "C:\\Program Files (x86)\\FreedomPay\\FreewayCommerceConnect\\LaneConfig.xml";

		// windows services
		public const string FCCClient_ServiceName = "FCCClientSvc";
		public const string FCCServer_ServiceName = "FCCServerSvc";

		// FreedomPay Client Setting names
		public const string FreewayClientConfigSetting_MultiLaneMode = "multiLaneMode";
		/// <summary>
		/// Setting keys in the client service config file; the server config has the single key
		/// further down.
		/// </summary>
		public const string FreewayClientConfigSetting_UseBluetoothDevices = "useBluetoothDevices";
		public const string FreewayClientConfigSetting_UseIPDevices = "useIPDevices";
		public const string FreewayClientConfigSetting_FreewayUrl = "freewayUrl";
		public const string FreewayClientConfigSetting_CardStorUrl = "cardStorUrl";

		// FreedomPay Server Setting names
		public const string FreewayServerConfigSetting_FreewayServer = "freewayServer";

		// Lane Config attribute names
		public const string LaneAttribute_WorkstationId = "workstationId";
		/// <summary>
		/// The lane's own id is held in an attribute named just "id", unlike the other lane
		/// attributes, which carry descriptive names.
		/// </summary>
		public const string LaneAttribute_LaneId = "id";
		public const string LaneAttribute_DeviceTerminalId = "deviceTerminalId";
		public const string LaneAttribute_SerialNumber = "serialNumber";
		public const string LaneAttribute_MacAddress = "macAddress";
		public const string LaneAttribute_DeviceType = "deviceType";

		// FreedomPay Gateway URLs
		public const string FreedomPay_UAT_URL_root = "cs.uat.freedompay.com";

		// FreedomPay Supported Devices
		public const string FreedomPay_SupportedDevice_Lane3000 = "L3000";
		/// <summary>
		/// These codes hold the same strings as FreedomPayDeviceModel, so a value taken from either
		/// class compares equal to the other.
		/// </summary>
		public const string FreedomPay_SupportedDevice_Lane7000 = "L7000";
        public const string FreedomPay_SupportedDevice_Lane2500i = "L2500i";
	}
}
