/*
 * Relays one request from the terminal side to a POS listening on the local machine over TCP, then
 * returns the POS reply as a framed JSON message. ProcessPosRequest first turns the incoming text
 * into an XML request: payment confirmations go through the shared ClXMLRespMsgBuilder, and
 * anything else has its TxnDetails JSON extracted and converted to XML. SendRequestToPos performs
 * the connect, send and receive, and reports every failure as the string "40099" rather than
 * throwing. ProcessPosRequest maps that code to a cancel marker or a "POS NOT READY" response, and
 * returns an empty string if any step throws.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using log4net;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using ServiceManager;
using Newtonsoft.Json;
using System.Web;
using TransactionManager.MessageBuilder;
using System.Text.RegularExpressions;
using LoggerManager = ServiceManager.LoggerManager;

namespace FormFactorManager.MelvoRix
{
    /// <summary> 
    /// The class has the methods for sending message to POS. 
    /// </summary> 
    public class ClPosCommunicator
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One builder instance is reused for every request handled by this object.
        /// </summary>
        private ClXMLRespMsgBuilder objXMLRespMsgBuilder = new ClXMLRespMsgBuilder();
        /// <summary>
        /// Receive timeout in milliseconds, applied to the socket before reading the POS reply.
        /// </summary>
        private int intAESDKTimeOut = 0;
        /// <summary>
        /// TIME_OUT is multiplied by 1000 because ReceiveTimeout is in milliseconds, so a value of
        /// 30 gives 30000. A value of zero or less falls back to 180000 (three minutes).
        /// </summary>
        public ClPosCommunicator()
        {
            //Default Value 
            if (ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT > 0)
                intAESDKTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT * 1000;
            else
                intAESDKTimeOut = 180000;
        }

        public string ProcessPosRequest(string strBeltetraRequest, int ClientNo)
        {
            string strRetBeltetraResponse = string.Empty;
            try
            {
                //Parse BELTETRA Request and form Xml Request, send to POS
                string strRequest = string.Empty;
                if (strBeltetraRequest.Contains("PaymentConfirmationRequest"))
                {
                    LoggerManager.Logger.Write_Encrypted_Info_Log("ProcessPosRequest of PaymentConfirmationRequest: ", strBeltetraRequest, ClientNo, log);
                    // The root name is swapped to TransResponse before the builder runs and
                    // swapped back afterwards, so the text sent to the POS keeps the
                    // PaymentConfirmationRequest name.
                    strRequest = strBeltetraRequest.Replace("PaymentConfirmationRequest", "TransResponse");
                    strRequest = objXMLRespMsgBuilder.GetResponse(false, true, string.Empty, strRequest, string.Empty, string.Empty, null);
                    strRequest = strRequest.Replace("TransResponse", "PaymentConfirmationRequest");
                    LoggerManager.Logger.Write_Info_Log("Request Received From POS : " + LoggerManager.Logger.Mask_Log(strRequest), ClientNo, log);
                }
                else
                {
                    // The request variable is overwritten with the extracted block, and the later
                    // Contains check and the error builder both see this block.
                    strBeltetraRequest = GetTxnDetailsBlockFromBeltetraRequest(strBeltetraRequest);
                    LoggerManager.Logger.Write_Encrypted_Info_Log("In ProcessPosRequest: ", strBeltetraRequest, ClientNo, log);
                    // DeserializeXmlNode needs a JSON object with a single root property; other
                    // input throws, which ends in the catch below and an empty return.
                    XmlDocument xmlRequest = JsonConvert.DeserializeXmlNode(strBeltetraRequest);
                    strRequest = xmlRequest.InnerXml;
                }
                string strPosResponse = SendRequestToPos(strRequest, ClientNo);
                //prepare according to beltetra
                if (strPosResponse == "40099" || strPosResponse == "40098")
                {
                    if (strBeltetraRequest.Contains("PaymentConfirmationRequest"))
                    {
                        strRetBeltetraResponse = "<<CANCEL>>";
                        LoggerManager.Logger.Write_Info_Log("PaymentConfirmationResponse: Sending <<CANCEL>> to terminal", ClientNo, log);
                    }
                    else
                    {
                        // The error response is built from the extracted request block with code
                        // 40099 and is also assigned back to strPosResponse.
                        strRetBeltetraResponse = strPosResponse = objXMLRespMsgBuilder.GetResponse(false, false, strBeltetraRequest, string.Empty, "40099", "POS NOT READY", null);
                    }
                }
                else
                {
                    XmlDocument xmlResponse = new XmlDocument();
                    // A reply that is not well-formed XML throws here. That includes an empty
                    // reply, which SendRequestToPos returns for an empty request.
                    xmlResponse.LoadXml(strPosResponse);
                    // Only JSON results are then wrapped in STX/ETX markers with empty DateTime
                    // and EncFlag fields; the cancel marker is returned unwrapped.
                    strRetBeltetraResponse = JsonConvert.SerializeXmlNode(xmlResponse);
                }
                //return response 

                if (strRetBeltetraResponse != "<<CANCEL>>")
                    strRetBeltetraResponse = "<<STX>>[P]&DateTime=&EncFlag=&TxnDetails=" + strRetBeltetraResponse + "<<ETX>>";
                LoggerManager.Logger.Write_Info_Log("End of ProcessPosRequest", ClientNo, log);
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Error in ProcessPosRequest: " + ex.Message.ToString(), ClientNo, log);
            }
            return strRetBeltetraResponse;
        }

        private string GetTxnDetailsBlockFromBeltetraRequest(string strBeltetraRequest)
        {
            try
            {
                // The field is only recognised when it is preceded by '&'.
                int intTxnIdx = strBeltetraRequest.IndexOf("&TxnDetails=");
                if (intTxnIdx >= 0)
                {
                    string strPayload = strBeltetraRequest.Substring(intTxnIdx + "&TxnDetails=".Length);
                    int intEtxIdx = strPayload.LastIndexOf("<<ETX>>");
                    // LastIndexOf is used so that an "<<ETX>>" occurring inside the payload does
                    // not cut it short. For "<<STX>>[P]&DateTime=&EncFlag=&TxnDetails={..}<<ETX>>"
                    // the result is "{..}", and without an ETX the rest of the string is returned.
                    return intEtxIdx >= 0 ? strPayload.Substring(0, intEtxIdx) : strPayload;
                }
                // Fallback path: after the swaps, "<<STX>>[P]&A=1&B=2&C=3" becomes
                // "<<STX>>[P]<A>1<B>2<C>3". Splitting that on '<' gives "", "", "STX>>[P]", "A>1",
                // "B>2", "C>3".
                strBeltetraRequest = strBeltetraRequest.Replace('&', '<');
                strBeltetraRequest = strBeltetraRequest.Replace('=', '>');
                string[] arrSplitedRequest = System.Text.RegularExpressions.Regex.Split(strBeltetraRequest.ToString(), "<");
                if (arrSplitedRequest.Length > 5)
                {
                    // Index 5 is the third field after the header, so the example above yields
                    // "3". An '=' inside a value has become '>', so the value is cut at that
                    // point. With fewer than six pieces, the swapped string is returned as it is.
                    string[] arrDtDetails = arrSplitedRequest[5].Split('>');
                    if (arrDtDetails.Length > 1)
                    {
                        strBeltetraRequest = arrDtDetails[1];
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("In GetTxnDetailsBlockFromBeltetraRequest - Received invalid request from BELTETRA: " + e.Message);
                return string.Empty;
            }
            return strBeltetraRequest;
        }

        /// <summary>
        /// An empty or null request returns an empty string without opening a connection. Connect,
        /// send and receive failures each return "40099".
        /// </summary>
        private string SendRequestToPos(string strRequest, int ClientNo)
        {
            string strRespFromPOS = string.Empty;
            try
            {
                Socket objSoc = null;
                if (!string.IsNullOrEmpty(strRequest))
                {
                    try
                    {
                        objSoc = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                        string ip_address = "127.0.0.1";
                        IPAddress ip = IPAddress.Parse(ip_address);
                        // The POS is always reached on loopback; only the port comes from
                        // configuration.
                        IPEndPoint endPoint = new IPEndPoint(ip, ServiceManager.UtilityManager.AESDK_CONFIG.CLIENT_PORT_NO);
                        objSoc.Connect(endPoint);
                        LoggerManager.Logger.Write_Info_Log("Connected to POS", ClientNo, log);
                    }
                    catch (SocketException exP1)
                    {
                        // The message check only chooses the log wording; both branches decline
                        // with 40099.
                        if (exP1.Message.Contains("No connection could be made because the target machine actively refused"))
                            LoggerManager.Logger.Write_Error_Log("POS port is down: Sending declined response", ClientNo, log);
                        else
                            LoggerManager.Logger.Write_Error_Log("Error occurred while Connecting to POS: " + exP1.Message, ClientNo, log);
                        return "40099";
                    }
                    try
                    {
                        string str = strRequest;
                        byte[] byteDatetoSend = System.Text.Encoding.UTF8.GetBytes(str.ToString());
                        objSoc.Send(byteDatetoSend);
                        // The timeout is set after Send but before the first Receive, so it
                        // governs the reads.
                        objSoc.ReceiveTimeout = intAESDKTimeOut;
                        LoggerManager.Logger.Write_Info_Log("Sent request to POS: " + LoggerManager.Logger.Mask_Log(strRequest), ClientNo, log);
                    }
                    catch (SocketException exP2)
                    {
                        LoggerManager.Logger.Write_Error_Log("Error occurred while sending request to POS: " + exP2.Message, ClientNo, log);
                        return "40099";
                    }
                    try
                    {
                        // Receive is repeated until the reply is well-formed XML, the POS closes
                        // the connection, or 50000 bytes have arrived.
                        Byte[] bReceive = new Byte[50000];
                        Int32 iRx = 0;
                        int iRead;
                        do
                        {
                            // Each read appends at offset iRx into the space still free, so
                            // partial chunks build up in order. A 120-byte reply arriving as 80
                            // then 40 bytes fails the XML check after the first read and passes
                            // after the second. A multibyte character split across reads fails to
                            // parse, so reading continues.
                            iRead = objSoc.Receive(bReceive, iRx, bReceive.Length - iRx, SocketFlags.None);
                            iRx += iRead;
                        } while (iRead > 0 && iRx < bReceive.Length && !IsCompleteXml(System.Text.Encoding.UTF8.GetString(bReceive, 0, iRx)));
                        Decoder uniDecoder = System.Text.Encoding.UTF8.GetDecoder();
                        // UTF-8 never yields more characters than bytes, so iRx characters is
                        // enough room.
                        char[] chars = new char[iRx];
                        int charLen = uniDecoder.GetChars(bReceive, 0, iRx, chars, 0);
                        System.String returndata = new System.String(chars);
                        strRespFromPOS = returndata;
                        objSoc.Close();
                        LoggerManager.Logger.Write_Info_Log("Received Response from POS: " + LoggerManager.Logger.Mask_Log(strRespFromPOS), ClientNo, log);
                    }
                    catch (SocketException exP3)
                    {
                        // This branch covers the ReceiveTimeout expiring before the POS answers.
                        if(exP3.Message.Contains("connection attempt failed because the connected party did not properly respond after a period of time"))
                            LoggerManager.Logger.Write_Error_Log("Socket connection timed out or POS failed to respond: Sending declined response", ClientNo, log);
                        else
                            LoggerManager.Logger.Write_Error_Log("Error occurred while waiting for response from POS: " + exP3.Message, ClientNo, log);
                        return "40099";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any non-socket exception also collapses to the same decline code.
                LoggerManager.Logger.Write_Error_Log("Error in SendRequestToPos: " + ex.Message.ToString(), ClientNo, log);
                return "40099";
            }
            return strRespFromPOS;
        }

        /// <summary>
        /// Tests well-formedness by trying to parse the text. An empty or truncated string raises
        /// XmlException and returns false, while other exception types are not caught here.
        /// </summary>
        private static bool IsCompleteXml(string strXml)
        {
            try
            {
                new XmlDocument().LoadXml(strXml);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
