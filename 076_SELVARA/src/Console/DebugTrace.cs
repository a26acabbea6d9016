/*
 * Routes trace points from the payment flow to a debug log, an optional per-transaction delay and,
 * when the test runner is switched on, to capture and simulation hooks. DoCall logs a trace point
 * when the logging flag is set. Its hashtable form can also pause the calling thread for a number
 * of seconds named in the transaction's IX options. DataReceived, DataSent and CommEvent wrap
 * traffic into TestCaseData frames and hand them to EnqueueForSend subscribers under one static
 * lock, skipping frames that a host or device simulator supplies itself. The On*MessageReceived
 * methods pass simulator input to the static delegates, and host input with no host delegate set
 * is parked in a static slot that WaitForSimulatedHostResponse polls.
 */
using System;
using System.Linq;
using System.Text;
using SELVARA.Collection;

namespace SELVARA.Console
{
    public class DebugTrace
    {
        /// <summary>
        /// Values run from zero in declaration order, so CaptureDebug is 0 and DebugSimPOS is 8.
        /// </summary>
        public enum TestRunnerOptions
        {
            CaptureDebug = 0,
            SendDebug,
            ReceiveDebug,
            SimulateDevice,
            SimulateHost,
            SimulatePOS,
            DebugSimDevice,
            DebugSimHost,
            DebugSimPOS,
        };

        /// <summary>
        /// Only the first member has an explicit value and the rest count up by one, which the
        /// trailing number comments record, so inserting a member shifts every later value and
        /// those comments. Log text and *DelayAt_ option tags use the member name through ToString,
        /// so renaming a member changes the log output and the tag a transaction must carry to be
        /// delayed.
        /// </summary>
        public enum TracePoint
        {
            // Calls that mark data coming into the Application
            FipayEps_RequestReceivedFromPOS = 0,              // 0

            // Calls that mark data going out to a Peer Application
            FipayEps_SendRequestToFipayPin,                   // 1

            // Calls that mark data coming into the Application
            FipayPin_RequestReceivedFromFipayEps,             // 2

            // Calls that for an Application prompting the Pinpad
            FipayPin_BeforePrompt_GetSwipe,                   // 3
            FipayPin_AfterPrompt_GetSwipe,                    // 4
            FipayPin_BeforePrompt_GetInsert,                  // 5
            FipayPin_AfterPrompt_GetInsert,                   // 6
            FipayPin_BeforeVoidLookup,                        // 7
            FipayPin_AfterVoidLookup,                         // 8
            FipayPin_AfterVoidCopyFields,                     // 9
            FipayPin_BeforeBinLookup,                         // 10
            FipayPin_AfterBinLookup,                          // 11
            FipayPin_Before121POSValidate,                    // 12
            FipayPin_After121POSValidate,                     // 13
            FipayPin_BeforePrompt_AmountOK,                   // 14
            FipayPin_AfterPrompt_AmountOK,                    // 15
            FipayPin_BeforePrompt_EnterPIN,                   // 16
            FipayPin_AfterPrompt_EnterPIN,                    // 17
            FipayPin_Before_ContinueEmv,                      // 18
            FipayPin_After_ContinueEmv,                       // 19

            // Calls that mark data going out to a Peer Application
            FipayPin_SendRequestToFipCred,                    // 20

            // Calls that mark data coming into the Application
            FipCred_RequestReceived,                          // 21

            // Calls that for an Application prompting the Pinpad
            FipCred_FormatForAuthorizer,                      // 22

            // Calls that mark data going out to a Peer Application
            FipCred_SendRequestToAuthorizer,                  // 23

            // Calls that mark data coming into the Application
            FipCred_ResponseReceivedFromAuthorizer,           // 24

            // Calls that for an Application prompting the Pinpad
            FipCred_ParseResponseFromAuthorizer,              // 25

            // Calls that mark data going out to a Peer Application
            FipCred_SendResponse,                             // 26

            // Calls that mark data coming into the Application
            FipayPin_ResponseReceivedFromFipCred,             // 27

            // Calls that for an Application prompting the Pinpad
            FipayPin_BeforeSetEmvComplete,                    // 28
            FipayPin_AfterSetEmvComplete,                     // 29
            FipayPin_BeforeStandInApprovalCheck,              // 30
            FipayPin_AfterStandInApproved,                    // 31
            FipayPin_AfterStandInNotApproved,                 // 32
            FipayPin_BeforeDisplayResult,                     // 33
            FipayPin_AfterDisplayResult,                      // 34
            FipayPin_BeforeRemoveCard,                        // 35
            FipayPin_AfterRemoveCard,                         // 36
            FipayPin_FormatReceipts,                          // 37
            FipayPin_WriteTotalsFileRecord,                   // 38

            // Calls that mark data going out to a Peer Application
            FipayPin_Send_ResponseToFipayEps,                 // 39

            // Calls that mark data coming into the Application
            FipayEps_ResponseReceivedFromFipayPin,            // 40

            // Calls that mark data going out to a Peer Application
            FipayEps_SendResponseToPOS,                       // 41

            // Calls that mark data using the LIBEMV.DLL
            FipayPin_Before_DoLoadPinpadEMVParameters,        // 42
            FipayPin_After_DoLoadPinpadEMVParameters,         // 43

            // Calls that for Store-And-Forward (SAF) Alow Off-Line.
            FipayPin_StoringSAFTransaction,                   // 44
            FipayPin_SendingSAFTransaction,                   // 45
            FipayPin_ReceivedSAFResponse,                     // 46

            // Calls that define our timeout processing
            FipayEPS_Timeout_Value,                           // 47
            FipayPin_Timeout_Value,                           // 48
            FipCred_Timeout_Value,                            // 49
            FipPas_Timeout_Value,                             // 50

            // Calls to the Device
            Device_SendRequest,                               // 51
            Device_ReceiveResponse,                           // 52

            // Calls to the Port Interface
            POS_Connect,                                      // 53
            POS_Disconnect,                                   // 54
            Host_Connect,                                     // 55
            Host_Disconnect,                                  // 56
            Device_Connect,                                   // 57
            Device_Disconnect,                                // 58

            // Test for Card Validation
            POS_Validate_Account,                             // 59

        };

        /// <summary>
        /// Static hooks for simulator input; the On*MessageReceived methods call them only while
        /// TestRunnerEnabled is true, and any exception they throw is swallowed there.
        /// </summary>
        public delegate void DelegateOnPOSMessage(string posData);
        public static DelegateOnPOSMessage DoOnPOSMessage;
        public delegate void DelegateOnHostMessage(string hostData);
        public static DelegateOnHostMessage DoOnHostMessage;
        public delegate void DelegateOnDeviceMessage(string deviceData);
        public static DelegateOnDeviceMessage DoOnDeviceMessage;

        /// <summary>
        /// Has no runtime effect: each case only gives a separate line where a debugger breakpoint
        /// can stop for that trace point. The connect and disconnect points have no case and pass
        /// through the switch with nothing to stop on.
        /// </summary>
        protected static void TrapBreakPoints(TracePoint tracePoint)
        {
            switch (tracePoint)
            {
                case TracePoint.FipayEps_RequestReceivedFromPOS:
                    break;
                case TracePoint.FipayEps_SendRequestToFipayPin:
                    break;
                case TracePoint.FipayPin_RequestReceivedFromFipayEps:
                    break;
                case TracePoint.FipayPin_BeforePrompt_GetSwipe:
                    break;
                case TracePoint.FipayPin_AfterPrompt_GetSwipe:
                    break;
                case TracePoint.FipayPin_BeforePrompt_GetInsert:
                    break;
                case TracePoint.FipayPin_AfterPrompt_GetInsert:
                    break;
                case TracePoint.FipayPin_BeforeVoidLookup:
                    break;
                case TracePoint.FipayPin_AfterVoidLookup:
                    break;
                case TracePoint.FipayPin_AfterVoidCopyFields:
                    break;
                case TracePoint.FipayPin_BeforeBinLookup:
                    break;
                case TracePoint.FipayPin_AfterBinLookup:
                    break;
                case TracePoint.FipayPin_Before121POSValidate:
                    break;
                case TracePoint.FipayPin_After121POSValidate:
                    break;
                case TracePoint.FipayPin_BeforePrompt_AmountOK:
                    break;
                case TracePoint.FipayPin_AfterPrompt_AmountOK:
                    break;
                case TracePoint.FipayPin_BeforePrompt_EnterPIN:
                    break;
                case TracePoint.FipayPin_AfterPrompt_EnterPIN:
                    break;
                case TracePoint.FipayPin_Before_ContinueEmv:
                    break;
                case TracePoint.FipayPin_After_ContinueEmv:
                    break;
                case TracePoint.FipayPin_SendRequestToFipCred:
                    break;
                case TracePoint.FipCred_RequestReceived:
                    break;
                case TracePoint.FipCred_FormatForAuthorizer:
                    break;
                case TracePoint.FipCred_SendRequestToAuthorizer:
                    break;
                case TracePoint.FipCred_ResponseReceivedFromAuthorizer:
                    break;
                case TracePoint.FipCred_ParseResponseFromAuthorizer:
                    break;
                case TracePoint.FipCred_SendResponse:
                    break;
                case TracePoint.FipayPin_ResponseReceivedFromFipCred:
                    break;
                case TracePoint.FipayPin_BeforeSetEmvComplete:
                    break;
                case TracePoint.FipayPin_AfterSetEmvComplete:
                    break;
                case TracePoint.FipayPin_BeforeStandInApprovalCheck:
                    break;
                case TracePoint.FipayPin_AfterStandInApproved:
                    break;
                case TracePoint.FipayPin_AfterStandInNotApproved:
                    break;
                case TracePoint.FipayPin_BeforeDisplayResult:
                    break;
                case TracePoint.FipayPin_AfterDisplayResult:
                    break;
                case TracePoint.FipayPin_BeforeRemoveCard:
                    break;
                case TracePoint.FipayPin_AfterRemoveCard:
                    break;
                case TracePoint.FipayPin_FormatReceipts:
                    break;
                case TracePoint.FipayPin_WriteTotalsFileRecord:
                    break;
                case TracePoint.FipayPin_Send_ResponseToFipayEps:
                    break;
                case TracePoint.FipayEps_ResponseReceivedFromFipayPin:
                    break;
                case TracePoint.FipayEps_SendResponseToPOS:
                    break;
                case TracePoint.FipayPin_Before_DoLoadPinpadEMVParameters:
                    break;
                case TracePoint.FipayPin_After_DoLoadPinpadEMVParameters:
                    break;
                case TracePoint.FipayPin_StoringSAFTransaction:
                    break;
                case TracePoint.FipayPin_SendingSAFTransaction:
                    break;
                case TracePoint.FipayPin_ReceivedSAFResponse:
                    break;
                case TracePoint.FipayEPS_Timeout_Value:
                    break;
                case TracePoint.FipayPin_Timeout_Value:
                    break;
                case TracePoint.FipPas_Timeout_Value:
                    break;
                case TracePoint.FipCred_Timeout_Value:
                    break;
                case TracePoint.Device_SendRequest:
                    break;
                case TracePoint.Device_ReceiveResponse:
                    break;
                case TracePoint.POS_Validate_Account:
                    break;
            }
        }

        /// <summary>
        /// Queried from RTSIniManagement on every access, with nothing cached in this class, so a
        /// changed FipayEps_EnableDebugTraceLogging setting takes effect on the next DoCall.
        /// </summary>
        public static bool LoggingEnabled
        {
            get
            {
                return RTSIniManagement.SelvaraFlagStartsWith("FipayEps_EnableDebugTraceLogging", "Y");
            }
        }

        public static bool PerformanceTraceEnabled
        {
            get
            {
                return RTSIniManagement.SelvaraFlagStartsWith("FipayEps_PerformanceTraceEnabled", "Y");
            }
        }

        /// <summary>
        /// Passes empty strings rather than null, so the null guard in the three-argument overload
        /// lets the trace through.
        /// </summary>
        public static void DoCall(TracePoint tracePoint)
        {
            DoCall(tracePoint, string.Empty, string.Empty);
        }

        public static void DoCall(TracePoint tracePoint, string callerDescription)
        {
            DoCall(tracePoint, string.Empty, callerDescription);
        }

        /// <summary>
        /// Both strings must be non-null; a null in either one skips the breakpoint hook and the
        /// log entry. The line is 'DebugTrace: ', the point name, ' - ', the formatted info, a
        /// space and the caller text. FormatTransactionInfo returns an empty string, so POS_Connect
        /// with caller text Port logs 'DebugTrace: POS_Connect -  Port' with two spaces.
        /// </summary>
        public static void DoCall(TracePoint tracePoint, string transactionMessage, string callerDescription)
        {
            if (transactionMessage != null && callerDescription != null)
            {
                TrapBreakPoints(tracePoint);
                if (LoggingEnabled)
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                        "DebugTrace: " + tracePoint.ToString() + " - " + FormatTransactionInfo(tracePoint, transactionMessage) + " " + callerDescription);
                }
            }
        }

        /// <summary>
        /// A null byte array is dropped without a trace; otherwise BaseRout.GetString converts the
        /// bytes and the string overload applies its own null check and logging.
        /// </summary>
        public static void DoCall(TracePoint tracePoint, byte[] transactionMessage, string callerDescription)
        {
            if (transactionMessage != null)
            {
                string strMessage = BaseRout.GetString(transactionMessage);
                DoCall(tracePoint, strMessage, callerDescription);
            }
        }

        /// <summary>
        /// Needs a non-null hashtable and caller text. After the optional log entry it looks for an
        /// IX option tag built from the trace point name. The delay and its two log lines happen
        /// whether or not LoggingEnabled is set.
        /// </summary>
        public static void DoCall(TracePoint tracePoint, SELVARA.Collection.HashtableFIPay transaction_req_hash, string callerDescription)
        {
            if (transaction_req_hash != null && callerDescription != null)
            {
                TrapBreakPoints(tracePoint);
                if (LoggingEnabled)
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                        "DebugTrace: " + tracePoint.ToString() + " - " + FormatTransactionInfo(tracePoint, transaction_req_hash) + " " + callerDescription);
                }

                // Check to see if IXOption has a *DelayAt_ tag that matches the TracePoint
                // Example: FMRespModes_0=*DelayAt_FipCred_ParseResponseFromAuthorizer_=03
                string strTag = "*DelayAt_" + tracePoint.ToString() + "_";
                if (transaction_req_hash.ContainsIxOptionIgnoreCase(strTag))
                {
                    string strSeconds = transaction_req_hash.GetIxOptionValue(strTag);
                    int iSeconds = BaseRout.atoi(strSeconds, 0);
                    // Only a parsed value above zero causes a pause; the example value 03 gives 3
                    // seconds, while zero or a negative number leaves the tag without effect.
                    if (iSeconds > 0) // DelayAt
                    {
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                            "DebugTrace: " + tracePoint.ToString() + " - Begin Delay of " + iSeconds + " seconds...");

                        // The delay is given in milliseconds, so 3 seconds becomes 3000, and
                        // DoCall does not return to the traced code until ProcessMessageAndSleep
                        // does.
                        BaseRout.ProcessMessageAndSleep(iSeconds * 1000); // Delay in milliseconds

                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                            "DebugTrace: " + tracePoint.ToString() + " - Finished Delay of " + iSeconds + " seconds.");
                    }
                }
            }
        }

        /// <summary>
        /// Requires both BaseRout's domain check and the FipayEps_EnableTestRunner flag.
        /// DataReceived, DataSent, CommEvent and the three On*MessageReceived methods do nothing
        /// when this is false.
        /// </summary>
        public static bool TestRunnerEnabled
        {
            get
            {
                return BaseRout.is_verifone_domain() && RTSIniManagement.SelvaraFlagStartsWith("FipayEps_EnableTestRunner", "Y");
            }
        }

        /// <summary>
        /// This and the following properties pass TestRunnerSettings values through and are
        /// evaluated on each use, so the capture and simulate checks read the current settings
        /// every time.
        /// </summary>
        public static bool TestCaptureDebug
        {
            get
            {
                return TestRunnerSettings.TestCaptureDebug;
            }
        }

        public static bool TestSendDebug
        {
            get
            {
                return TestRunnerSettings.TestSendDebug;
            }
        }

        public static bool TestReceiveDebug
        {
            get
            {
                return TestRunnerSettings.TestReceiveDebug;
            }
        }

        public static bool TestDeviceSimulate
        {
            get
            {
                return TestRunnerSettings.TestDeviceSimulate;
            }
        }

        public static bool TestHostSimulate
        {
            get
            {
                return TestRunnerSettings.TestHostSimulate;
            }
        }

        public static bool TestPOSSimulate
        {
            get
            {
                return TestRunnerSettings.TestPOSSimulate;
            }
        }

        public static bool DebugDeviceSimulate
        {
            get
            {
                return TestRunnerSettings.DebugDeviceSimulate;
            }
        }

        public static bool DebugHostSimulate
        {
            get
            {
                return TestRunnerSettings.DebugHostSimulate;
            }
        }

        public static bool DebugPOSSimulate
        {
            get
            {
                return TestRunnerSettings.DebugPOSSimulate;
            }
        }

        /// <summary>
        /// Subscribers receive each captured frame. The bool they return is ignored here, and with
        /// several subscribers each one is called in turn.
        /// </summary>
        public delegate bool DoEnqueueForSend(TestCaseData aFrame);
        public static event DoEnqueueForSend EnqueueForSend;
        private readonly object lockObj = new object();
        /// <summary>
        /// One static lock shared by DataReceived, DataSent and CommEvent, so frames from different
        /// threads reach EnqueueForSend one at a time, in the order the lock is taken.
        /// </summary>
        private static object SendQueueLock = new object();
        /// <summary>
        /// Nothing happens unless the test runner is on, the data is non-null and a subscriber
        /// exists. With host simulation active, a response at
        /// FipCred_ResponseReceivedFromAuthorizer is not captured. With device simulation active,
        /// the same holds for Device_ReceiveResponse. Every other received frame becomes a
        /// TestCaseData frame.
        /// </summary>
        public static void DataReceived(TracePoint tracePoint, byte[] messageData, string callerDescription)
        {
            if (TestRunnerEnabled)
            {
                lock (SendQueueLock)
                {
                    if (messageData != null)
                    {
                        if (EnqueueForSend != null)
                        {
                            // Any exception from building or enqueuing the frame is swallowed, so
                            // a failing subscriber does not reach the payment code that called
                            // this.
                            try
                            {
                                if (TestHostSimulate && tracePoint == TracePoint.FipCred_ResponseReceivedFromAuthorizer)
                                {
                                    if (DebugHostSimulate)
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                                "TestRunner Host Simulate: " + tracePoint.ToString() + " - Skip TestCaseData Capture of Host Response to " + callerDescription);
                                }
                                else if (TestDeviceSimulate && tracePoint == TracePoint.Device_ReceiveResponse)
                                {
                                    if (DebugDeviceSimulate)
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                                "TestRunner Device Simulate: " + tracePoint.ToString() + " - Skip TestCaseData Capture of Device Response to " + callerDescription);
                                }
                                else
                                {
                                    if (TestCaptureDebug)
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                                "TestRunnerTrace: " + tracePoint.ToString() + " - Data Received " + messageData.Length + " bytes from " + callerDescription);

                                    TestCaseData aFrame = new TestCaseData(tracePoint, messageData, callerDescription);
                                    EnqueueForSend(aFrame);
                                }
                            }
                            catch
                            {
                                // Ignore
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guarded like DataReceived, but only one kind of sent frame is withheld: under host
        /// simulation, a one-byte 0xFF payload at FipCred_SendRequestToAuthorizer. Device sends and
        /// all other host sends are captured.
        /// </summary>
        public static void DataSent(TracePoint tracePoint, byte[] messageData, string callerDescription)
        {
            if (TestRunnerEnabled)
            {
                lock (SendQueueLock)
                {
                    if (messageData != null)
                    {
                        if (EnqueueForSend != null)
                        {
                            try
                            {
                                bool bProcessFrame = true;
                                if (TestHostSimulate && tracePoint == TracePoint.FipCred_SendRequestToAuthorizer)
                                {
                                    // Both tests are needed: a two-byte frame 0xFF 0x00 fails the
                                    // length test and is still captured.
                                    if (messageData.Length == 1 && messageData[0] == 0xFF)
                                    {
                                        if (DebugHostSimulate)
                                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                                    "TestRunner Host Simulate: " + tracePoint.ToString() + " - Skip Send of Host PING (0xFF byte) to " + callerDescription);

                                        bProcessFrame = false;
                                    }
                                }

                                if (bProcessFrame)
                                {
                                    if (TestCaptureDebug)
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                                "TestRunnerTrace: " + tracePoint.ToString() + " - Data Send " + messageData.Length + " bytes to " + callerDescription);

                                    TestCaseData aFrame = new TestCaseData(tracePoint, messageData, callerDescription);
                                    EnqueueForSend(aFrame);
                                }
                            }
                            catch
                            {
                                // Ignore
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Captures events that carry no payload, so there is no data null check. The frame holds
        /// the bytes of an empty string from BaseRout.GetBytes.
        /// </summary>
        public static void CommEvent(TracePoint tracePoint, string callerDescription)
        {
            if (TestRunnerEnabled)
            {
                lock (SendQueueLock)
                {
                    if (EnqueueForSend != null)
                    {
                        try
                        {
                            if (TestCaptureDebug)
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                                        "TestRunnerTrace: " + tracePoint.ToString() + " - Comm Event for " + callerDescription);

                            TestCaseData aFrame = new TestCaseData(tracePoint, BaseRout.GetBytes(string.Empty), callerDescription);
                            EnqueueForSend(aFrame);
                        }
                        catch
                        {
                            // Ignore
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns one element into a single space-free token, so SubType's space-separated layout
        /// stays splittable. Null becomes the word Null and empty the word Empty, each wrapped in
        /// double quotes. A blank string is not caught by that test: '   ' trims to an empty
        /// element, leaving two adjacent spaces in the result, while ' Lane 3 ' becomes 'Lane_3'.
        /// </summary>
        protected static string FixSubTypeElement(string strVal)
        {
            if (string.IsNullOrEmpty(strVal))
            {
                strVal = strVal == null ? "\"Null\"" : "\"Empty\"";
            }

            // Esnsure we trust out SubType format for the CaptureSql Data Source
            strVal = strVal.Trim().Replace(' ', '_');

            return strVal;
        }


        /// <summary>
        /// Device, Host and POS share one layout: four fixed elements, ' - ' and the optional text.
        /// FipCred and any other type give an empty string, as does an exception. The optional text
        /// skips FixSubTypeElement and may keep spaces, but it always follows the dash. Example:
        /// Device with N1, null, 'P 2', L4 and '' gives N1 "Null" P_2 L4 followed by ' - ' and
        /// nothing more.
        /// </summary>
        public static string SubType(TestCaseData.DataType dt, string strNodeID, string strIPPort, string strLoadPool, string strMatLine, string strOptional)
        {
            string strReturn = string.Empty;
            try
            {
                strNodeID = FixSubTypeElement(strNodeID);
                strIPPort = FixSubTypeElement(strIPPort);
                strLoadPool = FixSubTypeElement(strLoadPool);
                strMatLine = FixSubTypeElement(strMatLine);
                strOptional = string.IsNullOrEmpty(strOptional) ? string.Empty : strOptional;

                switch (dt)
                {
                    case TestCaseData.DataType.Device:
                        strReturn = strNodeID + " " + strIPPort + " " + strLoadPool + " " + strMatLine + " - " + strOptional;
                        break;

                    case TestCaseData.DataType.FipCred:
                        break;

                    case TestCaseData.DataType.Host:
                        strReturn = strNodeID + " " + strIPPort + " " + strLoadPool + " " + strMatLine + " - " + strOptional;
                        break;

                    case TestCaseData.DataType.POS:
                        strReturn = strNodeID + " " + strIPPort + " " + strLoadPool + " " + strMatLine + " - " + strOptional;
                        break;
                }
            }
            catch { }

            return strReturn;
        }

        /// <summary>
        /// Passes POS simulator input to DoOnPOSMessage when one is attached; with none attached
        /// the data is dropped.
        /// </summary>
        public static void OnPOSMessageReceived(string posData)
        {
            if (TestRunnerEnabled)
            {
                try
                {
                    if (DoOnPOSMessage != null)
                    {
                        DoOnPOSMessage(posData);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Unlike the POS and device forms, input with no DoOnHostMessage attached is kept for
        /// WaitForSimulatedHostResponse. With a delegate attached, that waiting method never sees
        /// it.
        /// </summary>
        public static void OnHostMessageReceived(string hostData)
        {
            if (TestRunnerEnabled)
            {
                try
                {
                    if (DoOnHostMessage != null)
                    {
                        DoOnHostMessage(hostData);
                    }
                    else
                    {
                        // Special Case for TestRunner Host Simulator
                        _SimHostResp = hostData;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Single shared slot written by OnHostMessageReceived and polled by
        /// WaitForSimulatedHostResponse; null means no response yet.
        /// </summary>
        static string _SimHostResp = null;
        /// <summary>
        /// Clears the slot before waiting, so a response delivered before this call is discarded
        /// and the simulator must answer after the wait starts. Polls every 100 ms for up to 60
        /// seconds. Returns null at once when host simulation is off, or after the full wait if
        /// nothing arrives.
        /// </summary>
        public static string WaitForSimulatedHostResponse()
        {
            _SimHostResp = null;
            string strReturn = null;

            if (TestHostSimulate)
            {

                DateTime dtStart = DateTime.Now;
                DateTime dtStop = dtStart.AddSeconds(60);
                if (DebugHostSimulate)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                        "TestRunner Host Simulate: Waiting 60 seconds for Simulated Host Response...");

                while (_SimHostResp == null && DateTime.Now < dtStop)
                {
                    BaseRout.ProcessMessageAndSleep(100);
                }

                strReturn = _SimHostResp;

                if (DebugHostSimulate)
                {
                    if (strReturn == null)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                            "TestRunner Host Simulate: Timed out after waiting for Simulated Host Response.");
                    else
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry,
                            "TestRunner Host Simulate: Received Simulated Host Response.");
                }
            }

            // Clearing on exit means a received answer is consumed once. A response arriving after
            // a timeout sits in the slot until the next call clears it on entry.
            _SimHostResp = null;
            return strReturn;
        }

        /// <summary>
        /// Same pattern as OnPOSMessageReceived for device input: passed to DoOnDeviceMessage if
        /// attached, dropped otherwise.
        /// </summary>
        public static void OnDeviceMessageReceived(string deviceData)
        {
            if (TestRunnerEnabled)
            {
                try
                {
                    if (DoOnDeviceMessage != null)
                    {
                        DoOnDeviceMessage(deviceData);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns an empty string for every trace point, so DoCall's log lines carry only the
        /// point name and caller text.
        /// </summary>
        protected static string FormatTransactionInfo(TracePoint tracePoint, string transactionMessage)
        {
            return string.Empty;
        }

        /// <summary>
        /// Same for the hashtable form: request content never appears in the trace log.
        /// </summary>
        protected static string FormatTransactionInfo(TracePoint tracePoint, SELVARA.Collection.HashtableFIPay transaction_req_hash)
        {
            return string.Empty;
        }
    }
}
