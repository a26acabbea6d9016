/*
 * Holds process-wide test-runner switches that an XML admin message sets and the rest of the
 * program reads. UpdateTestRunnerOptions writes private static flags. Each public property reports
 * its flag only while DebugTrace.TestRunnerEnabled is true.
 */
using System;


namespace SELVARA.Console
{
	public class TestRunnerSettings
	{
		#region properties

		private static bool _CaptureDebug = false;
		/// <summary>
		/// The raw flag is kept even while the test runner is off. The getter only masks it, so
		/// turning TestRunnerEnabled back on restores the last value received.
		/// </summary>
		public static bool TestCaptureDebug
			{
			get {
				return DebugTrace.TestRunnerEnabled && _CaptureDebug;
				}
			}

		private static bool _SendDebug = false;
		public static bool TestSendDebug
			{
			get {
				return DebugTrace.TestRunnerEnabled && _SendDebug;
				}
			}

		private static bool _ReceiveDebug = false;
		public static bool TestReceiveDebug
			{
			get {
				return DebugTrace.TestRunnerEnabled && _ReceiveDebug;
				}
			}

		private static bool _SimulateDevice = false;
		public static bool TestDeviceSimulate
			{
			get {
				return DebugTrace.TestRunnerEnabled && _SimulateDevice;
				}
			}

		private static bool _SimulateHost = false;
		public static bool TestHostSimulate
			{
			get {
				return DebugTrace.TestRunnerEnabled && _SimulateHost;
				}
			}

		private static bool _SimulatePOS = false;
		public static bool TestPOSSimulate
			{
			get {
				return DebugTrace.TestRunnerEnabled && _SimulatePOS;
				}
			}

		private static bool _DebugSimDevice = false;
		/// <summary>
		/// Gated through TestDeviceSimulate, so this is true only when the test runner, device
		/// simulation and its own debug flag are all on. The host and POS pairs follow the same
		/// chain.
		/// </summary>
		public static bool DebugDeviceSimulate
			{
			get {
				return TestDeviceSimulate && _DebugSimDevice;
				}
			}

		private static bool _DebugSimHost = false;
		public static bool DebugHostSimulate
			{
			get {
				return TestHostSimulate && _DebugSimHost;
				}
			}

		private static bool _DebugSimPOS = false;
		public static bool DebugPOSSimulate
			{
			get {
				return TestPOSSimulate && _DebugSimPOS;
				}
			}

		#endregion

		#region public methods

		public static bool UpdateTestRunnerOptions(string strXML)
			{
			bool bRet = true;

			// A null or empty message leaves every flag as it was and returns false.
			if (String.IsNullOrEmpty(strXML))
				{
				// No XML sent.  This isn't an error.
				// It likely means that we're called on startup, without any options.
				bRet = false;
				}
			else
				{
				// TestRunner Element is present, parse it

				string sData = BaseRout.XMLReadElement(strXML, "FiPayEpsShutdown");
				// Values are compared with true.ToString(), which is "True", by exact string
				// equality, so text such as "true" does not count.
				if (sData == true.ToString())
					{
					// Close and exit
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "TestRunner sent Admin Message: \"" + strXML + "\".  FiPayEps exits...");
					// The shutdown path logs the full message, then calls Abend with code 0. None
					// of the option flags are touched on this path.
					BaseRout.Abend(0, "TestRunner sent Admin Message: \"" + strXML + "\".  FiPayEps exits...");
					}
				else
					{
					// Each element is named after its TestRunnerOptions member. Every message
					// without the shutdown flag rewrites all nine flags, setting each true only
					// for the exact text "True".
					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.CaptureDebug.ToString());
					_CaptureDebug = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.SendDebug.ToString());
					_SendDebug = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.ReceiveDebug.ToString());
					_ReceiveDebug = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.SimulateDevice.ToString());
					_SimulateDevice = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.SimulateHost.ToString());
					_SimulateHost = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.SimulatePOS.ToString());
					_SimulatePOS = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.DebugSimDevice.ToString());
					_DebugSimDevice = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.DebugSimHost.ToString());
					_DebugSimHost = (sData == true.ToString());

					sData = BaseRout.XMLReadElement(strXML, DebugTrace.TestRunnerOptions.DebugSimPOS.ToString());
					_DebugSimPOS = (sData == true.ToString());

					// The log shows the gated getter values, so with the test runner off every
					// option reads False even if the message set it.
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
					                      "TestRunner Settings Updated: CaptureDebug=" + TestCaptureDebug +
					                      ", SendDebug=" + TestSendDebug + ", ReceiveDebug=" + TestReceiveDebug +
					                      ", POSSim=" + TestPOSSimulate + ", POSSimDebug=" + DebugPOSSimulate +
					                      ", HostSim=" + TestHostSimulate + ", HostSimDebug=" + DebugHostSimulate +
					                      ", DeviceSim=" + TestDeviceSimulate + ", DeviceSimDebug=" + DebugDeviceSimulate);
					}
				}

			// True for any non-empty message, false only for a null or empty one.
			return bRet;
			}

		#endregion
		}
}
