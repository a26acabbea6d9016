/*
 * Turns store-and-forward JSON messages from a PED into database rows and sends back a small JSON
 * acknowledgement. ProcessRequest deserializes the text into this same class and routes it by
 * MessageType to one of six handlers. Each handler follows the same steps: check the payload, look
 * up the terminal row by formFactorId, decrypt according to encryptionFlag, then save one or two
 * rows through SnfDbHandler. The two "with reversal" handlers also build a reversal JSON through
 * SnfHandler and save the reversal row before the original one. Every handler replies through
 * BuildOfflineResponse with a text and a two-digit code, and sends a bare NAK object when the
 * payload is empty.
 */
using Newtonsoft.Json;
using ServiceProvider.HostApiManager;
using ServiceProvider.SnfManager;
using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using UtilityManager;
using UtilityManager.SecurityManager;
using static ServiceProvider.HostApiManager.HostApiBase;
namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Serves as both the message handler and the JSON shape of the incoming request:
    /// ProcessRequest deserializes the raw text into a new instance of this class and passes that
    /// instance, not `this`, to the handlers.
    /// </summary>
    public class StoreAndForwardJsonRequest:MessageBase
    {
        /// <summary>
        /// A single static logger shared by all instances and threads; every entry is prefixed with
        /// AesdkMethod.GetThreadID(intThreadId) so that lines from requests running at the same
        /// time can be told apart.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("StoreAndForwardRequest");

       /// <summary>
       /// Holds the routed fields (MessageType, RevTxnType, RevTxSeqNum, RevOrVoidID,
       /// RevOrVoidReason) and the HostRequest that carries payload, encryptionFlag, txnDateTime
       /// and formFactorId; every handler reads through this property, so a null value throws into
       /// the caller's catch.
       /// </summary>
       public StoreAndForwardRequest StoreAndForwardRequest { get; set; }
       public AdditionalInfo AdditionalInfo { get; set; }
        
       /// <summary>
       /// Entry point for one raw request string. It returns the handler's JSON reply, or the
       /// literal {"NAK":{}} when MessageType is empty or anything throws while parsing or routing.
       /// A MessageType that matches no case leaves the reply as an empty string rather than a NAK.
       /// </summary>
       public override string ProcessRequest(int intThreadId, string strRequest)
       {       

           string strResponse = string.Empty;
           string strMessageType = string.Empty;
           try
           {
              
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In Process StoreAndForwardRequest");
               // Deserializes into a fresh object instead of filling `this`, so state from one
               // request never lingers on the handler instance; malformed JSON or a missing
               // StoreAndForwardRequest object throws and ends in the catch below.
               StoreAndForwardJsonRequest objRequest = JsonConvert.DeserializeObject<StoreAndForwardJsonRequest>(strRequest);
               strMessageType = objRequest.StoreAndForwardRequest.MessageType;
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + ">> MessageType: " + strMessageType);
               // Only a non-empty MessageType is routed; matching is exact and case-sensitive, so
               // "ot" or "OT " falls through to the default case.
               if (!string.IsNullOrEmpty(strMessageType))
               {
                   switch (strMessageType)
                   {
                       //Sale
                       case "OT":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineSale - Received Offline TransRequest from PED =>>" + strRequest);
                           strResponse = ProcessOfflineSaleResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineSaleResponse =>>" + strResponse);
                           break;

                       //Signature
                       case "OS":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineSignature - Received Offline SignatureRequest from PED =>>" + strRequest);
                           strResponse = ProcessOfflineSignatureResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineSignatureResponse =>>" + strResponse);
                           break;

                       //Sale with Reversal
                       case "OTR":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineSaleWithRev - Received offline TransRequest with Reversal from PED =>>" + strRequest);
                           strResponse = ProcessOfflineSaleWithRevResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineSaleWithRevResponse =>>" + strResponse);
                           break;

                       //Reversal
                       case "OR":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineReversal - Received Offline Reversal Request from PED =>>" + strRequest);
                           strResponse = ProcessOfflineReversalResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineOfflineReversalResponse =>>" + strResponse);
                           break;

                       //Void with Reversal
                       case "OVR":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineVoidWithReversal - Received OfflineVoidWithReversal Request from PED =>>" + strRequest);
                           strResponse = ProcessOfflineVoidWithRevResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineVoidWithReversalResponse =>>" + strResponse);
                           break;

                       //Void
                       case "OV":
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ProcessOfflineVoid - Received Void Sale Request from PED =>>" + strRequest);
                           strResponse = ProcessOfflineVoidResponse(intThreadId, objRequest);
                           Log.Info(AesdkMethod.GetThreadID(intThreadId) + "OfflineVoidResponse =>>" + strResponse);
                           break;

                       // An unknown type is only logged above as the MessageType line; strResponse
                       // stays string.Empty and that empty string is what the caller gets back.
                       default:
                           break;
                   }
               }
               else
               {
                   // The same bare NAK object is used for an empty MessageType, for an exception
                   // here, and by each handler when HostRequest.payload is empty, so it never
                   // carries a response code or txnDateTime.
                   strResponse = "{\"NAK\":{}}";
                   return strResponse;
               }

           }
           catch (Exception ex)
           {
               // Only ex.Message is logged, not the stack trace; the handlers catch their own
               // exceptions, so failures that reach this block come from deserialization or from
               // reading MessageType.
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessStoreAndforwardRequest: " + ex.Message);
               strResponse = "{\"NAK\":{}}";
               return strResponse;
           }
           return strResponse;
       }

       /// <summary>
       /// Handles message type "OT". It decrypts the payload when the encryption flag asks for it,
       /// re-wraps it as STX + hex + ETX, and saves one row tagged "OIVR" when RevTxnType is "40"
       /// and "OT" otherwise. The reply code is "00" on success, "04" on insert failure or
       /// exception, "05" when decryption returns nothing, "06" when the terminal's RSAStatus is
       /// set, and "07" when no terminal row is found.
       /// </summary>
       public string ProcessOfflineSaleResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           string strResponse = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strTID = string.Empty;
           try
           {

               string strFormFactorId = string.Empty;
               string strEncKey = string.Empty;
               string strDecryptedPayload = string.Empty;
               string payload = string.Empty;
               string strJsonRequest = string.Empty;
               TidSetup objTid = new TidSetup();
               var snfDb = new SnfDbHandler();
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;
               // strTID holds the encryptionFlag, not a terminal id; it is echoed back in every
               // reply and selects the decryption branch below.
               strTID = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;
               // Strips every "STX" and "ETX" substring, not only the ends: "STX3031ETX" becomes
               // "3031". The Replace calls run before the emptiness check, so the stripped copy is
               // what gets decrypted.
               payload = objRequest.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);
               // Serializes HostRequest as it arrived, so the stored JSON keeps the original,
               // still-encrypted payload even after the local payload is replaced with the
               // decrypted form.
               strJsonRequest = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);
               // Checks the original payload, not the stripped one, so a payload of just "STXETX"
               // passes this test and goes on with an empty string to decrypt.
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }

               // The terminal row is looked up by formFactorId; an empty TID on the result is
               // treated as not found, and no decryption or insert happens before that is known.
               objTid = snfDb.GetDetailsByTID(strFormFactorId, intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime,strTID);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse- TID NOT FOUND IN DB ");
                   // The 100 ms pause runs on this thread before the reply is returned, so it
                   // holds the caller for that time; the failure paths below wait 300 ms instead.
                   Thread.Sleep(100);
                   return strResponse;
               }
               // Flag "01" decrypts with the terminal's SeedKey and SerialID, flag "02" with a
               // fixed prefix; any other value skips decryption, stores the STX/ETX-stripped
               // payload as-is, and leaves the stored key empty.
               if (strTID == "01")
               {
                   // RSAStatus is compared after Trim against both "1" and "01", and a match
                   // answers "06" without trying to decrypt; the same test is repeated in the "02"
                   // branch.
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   // The key saved with the row is derived from SeedKey, SerialID and txnDateTime,
                   // so the same terminal gets a different key for each transaction time;
                   // decryption below is given the same three inputs.
                   strEncKey = EncryptionManager.GenerateAESKey(objTid.SeedKey, objTid.SerialID, strCurrentDateTime);
                   // An empty or null result is the only failure signal used here, and it produces
                   // code "05"; a non-empty but wrong plaintext would still be stored.
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payload, objTid.SeedKey, objTid.SerialID);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse- AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   }

                   // The payload stored is always the decrypted text passed through
                   // ConvertStringToHex and framed again with STX/ETX; unlike the other handlers,
                   // this one does not check whether the plaintext already contains "STX".
                   payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
               }
               else if (strTID == "02")
               {
                   


                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   // For flag "02" the stored key is a fixed prefix with txnDateTime appended, and
                   // decryption receives empty SeedKey and SerialID, so nothing about the terminal
                   // goes into it.
                   strEncKey = "<AES_KEY_PREFIX>" + strCurrentDateTime;
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime,payload, string.Empty, string.Empty);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";

               }
               // Only one row is written per request; RevTxnType "40" decides the tag, and the
               // same payload, key and original JSON are saved either way.
               bool bool_insert = false;
               if (objRequest.StoreAndForwardRequest.RevTxnType == "40")
               {
                   bool_insert = snfDb.SaveOfflineAesRequest(payload, strCurrentDateTime, "OIVR", intThreadId, strEncKey,strJsonRequest,null);
               }
               else
               {
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineSaleRequest From PED and Insert Into Db ");
                   bool_insert = snfDb.SaveOfflineAesRequest(payload, strCurrentDateTime, "OT", intThreadId, strEncKey, strJsonRequest, null);
               }
               // The reply depends only on the insert result; a false return gives code "04" with
               // a 300 ms delay, a true one gives "00" with 100 ms.
               if (bool_insert)
               {
                    strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strTID);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse - Send APPROVED response to PED.");
                   Thread.Sleep(100);
                   return strResponse;
               }

                strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleResponse - Send DB Insertion FAILED response to PED ." );
               Thread.Sleep(300);
               return strResponse;
           }
           catch (Exception ex)
           {
                // Any exception, including one from decryption or the terminal lookup, is reported
                // as "04" Database Insertion Failed; strCurrentDateTime and strTID sit outside the
                // try so they can be echoed here, and they are empty if the failure came before
                // they were read.
                strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildOfflineSaleResponse handling- Send FAILED response to PED:" + ex.Message);
               return strResponse;
           }

       }
       /// <summary>
       /// Handles "OTR": a sale that must also be reversed. After the same checks and decryption as
       /// the sale handler, it overwrites HostRequest.payload on the passed object with the
       /// decrypted form, builds a reversal JSON from it, and writes two rows: first the reversal
       /// ("OIVR" or "OR"), then the sale ("OT"). Code "00" is returned only when both inserts
       /// succeed.
       /// </summary>
       public string ProcessOfflineSaleWithRevResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           string strResponse = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strTID = string.Empty;
           try
           {
               string strFormFactorId = string.Empty;
               string strKey = string.Empty;
               string strDecryptedPayload = string.Empty;
               string payload = string.Empty;
               string strReversalJsonRequest = string.Empty;
               string strJsonRequest = string.Empty;
               TidSetup objTid = new TidSetup();
               var snfDb = new SnfDbHandler();
               var snfHandler = new SnfHandler();
               strTID = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;
               payload = objRequest.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);
               // Taken before the payload is overwritten below, so the sale row and the reversal
               // builder both get the JSON with the original encrypted payload, while the payload
               // column gets the decrypted one.
               strJsonRequest = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }

               objTid = snfDb.GetDetailsByTID(strFormFactorId,intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime,strTID);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - TID NOT FOUND IN DB.");
                   Thread.Sleep(100);
                   return strResponse;
               }

               // When the flag is neither "01" nor "02", HostRequest.payload is left exactly as
               // received, still wrapped in STX/ETX and undecrypted, and strKey stays empty for
               // both rows.
               if (strTID == "01")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   strKey = EncryptionManager.GenerateAESKey(objTid.SeedKey, objTid.SerialID, strCurrentDateTime);
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payload, objTid.SeedKey, objTid.SerialID);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   // If the plaintext already contains "STX" it is hex-converted with no extra
                   // framing; otherwise it is converted and wrapped. The object is changed in
                   // place, so every later read of HostRequest.payload in this method sees the new
                   // value.
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = AesdkMethod.ConvertStringToHex(strDecryptedPayload);

               }
               else if (strTID == "02")
               {
                   


                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   // Same fixed-prefix key as the sale handler, saved with both rows this request
                   // writes.
                   strKey = "<AES_KEY_PREFIX>" + strCurrentDateTime;
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payload, string.Empty, string.Empty);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = AesdkMethod.ConvertStringToHex(strDecryptedPayload);
               }

               // The reversal JSON is built from the rewritten payload, the reversal fields on the
               // request (RevTxSeqNum, RevOrVoidID, RevOrVoidReason), the terminal's SeedKey and
               // SerialID, and the original request JSON; for flag "02" the SeedKey and SerialID
               // are still passed from the terminal row here.
               strReversalJsonRequest = snfHandler.BuildReversalRequestForBELTETRA(intThreadId, strCurrentDateTime, objRequest.StoreAndForwardRequest.HostRequest.payload, strTID, objRequest.StoreAndForwardRequest.RevTxSeqNum, objRequest.StoreAndForwardRequest.RevOrVoidID, objRequest.StoreAndForwardRequest.RevOrVoidReason, objTid.SeedKey, objTid.SerialID, strJsonRequest);
               bool bool_insert = false;
               // Both branches store the reversal JSON, not the sale JSON, with the same payload
               // and key; only the tag differs, "OIVR" for RevTxnType "40" and "OR" otherwise.
               if (objRequest.StoreAndForwardRequest.RevTxnType == "40")
               {
                   bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OIVR", intThreadId, strKey, strReversalJsonRequest,null);
               }
               else
               {
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineReversalRequest From PED and Insert Into Db ");
                   bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OR", intThreadId, strKey, strReversalJsonRequest,null);
               }
               // Order matters: the reversal row is written first, and if the sale insert that
               // follows fails, the reversal row stays saved while the PED gets "04".
               if (bool_insert)
               {
                   bool bool_insertisoDb = false;
                  

                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineSaleWithRevRequest From PED and Insert Into Db ");
                   // The sale row reuses the rewritten payload and key but stores strJsonRequest,
                   // the JSON taken before decryption.
                   bool_insertisoDb = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OT", intThreadId, strKey,strJsonRequest,null);

                   if (bool_insertisoDb)
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strTID);
                       Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - Send APPROVED response to PED. ");
                       return strResponse;
                   }
                   // This "04" text reads "DB INSERTION FAILE", unlike the other handlers'
                   // "Database Insertion Failed", so the response field differs depending on which
                   // insert failed.
                   strResponse = BuildOfflineResponse(intThreadId, "DB INSERTION FAILE", "04", strCurrentDateTime, strTID);
                   Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - Send DB Insertion FAILED response to PED.");
                   return strResponse;

               }
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSaleWithRevResponse - Send DB Insertion FAILED response to PED.");
               return strResponse;
           }
           catch (Exception ex)
           {
               // Exceptions from decryption, from building the reversal or from either insert all
               // end here as "04", with no delay, unlike the sale handler's early returns.
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime,strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildOfflineSaleResponse handling- Send FAILED response to PED:" + ex.Message);
               return strResponse;
           }

       }
       /// <summary>
       /// Handles "OR": a standalone reversal. It uses the same validation and decryption as the
       /// other handlers but writes a single row tagged "OR" holding the original request JSON,
       /// without building a separate reversal message.
       /// </summary>
       public string ProcessOfflineReversalResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           string strResponse = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strTID = string.Empty;
           try
           {
               string strFormFactorId = string.Empty;
               string strKey = string.Empty;
               string strDecryptedPayload = string.Empty;
               string payloadData = string.Empty;
               string strJsonRequest = string.Empty;
               TidSetup objTid = new TidSetup();
               var snfDb = new SnfDbHandler();
               var snfHandler = new SnfHandler();                
               strTID = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;                
               // The STX/ETX-stripped copy is kept in payloadData; HostRequest.payload itself is
               // only replaced in the "01" and "02" branches.
               payloadData = objRequest.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);               
               strJsonRequest = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);               
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }
               // formFactorId is read after the emptiness check here, but it has no effect on the
               // result: a NAK is returned before the lookup either way.
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;

               objTid = snfDb.GetDetailsByTID(strFormFactorId,intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime,strTID);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse -TID NOT FOUND IN DB.");
                   Thread.Sleep(100);
                   return strResponse;
               }

               if (strTID == "01")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   strKey = EncryptionManager.GenerateAESKey(objTid.SeedKey, objTid.SerialID, strCurrentDateTime);
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payloadData, objTid.SeedKey, objTid.SerialID);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   // Unlike the "with reversal" handlers, plaintext that already contains "STX" is
                   // stored exactly as decrypted, with no hex conversion; only plaintext without
                   // "STX" is hex-converted and framed.
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = strDecryptedPayload;

               }
               else if (strTID == "02")
               {
                   


                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   // Fixed-prefix key for flag "02", the same rule as in the other handlers.
                   strKey = "<AES_KEY_PREFIX>" + strCurrentDateTime;
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payloadData, string.Empty, string.Empty);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = strDecryptedPayload;
               }
               bool bool_insert = false;
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineReversalRequest From PED and Insert Into Db ");
               // Always tagged "OR"; RevTxnType is not consulted here, so a reversal never becomes
               // an "OIVR" row through this path.
               bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OR", intThreadId, strKey, strJsonRequest,null);
               if (bool_insert)
               {
                   strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strTID);
                   Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - Send APPROVED response to PED. ");
                   return strResponse;
               }
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineReversalResponse - Send DB Insertion FAILED response to PED.");
               return strResponse;
           }
           catch (Exception ex)
           {
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildOfflineReversal handling- Send FAILED response to PED:" + ex.Message);
               return strResponse;
           }

       }
       /// <summary>
       /// Handles "OV": a standalone void. Its steps match the reversal handler, including storing
       /// plaintext that contains "STX" without conversion, but it writes one row tagged "OV".
       /// </summary>
       public string ProcessOfflineVoidResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           string strResponse = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strTID = string.Empty;
           try
           {
               string strFormFactorId = string.Empty;
               string strKey = string.Empty;
               string strDecryptedPayload = string.Empty;
               string payload = string.Empty;
               string strJsonRequest = string.Empty;
               TidSetup objTid = new TidSetup();
               var snfDb = new SnfDbHandler();
               var snfHandler = new SnfHandler();
               strTID = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;
               payload = objRequest.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);
               strJsonRequest = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;
               // The lookup below only runs when the original payload is non-empty; formFactorId
               // was already read, but that read cannot fail a request that was not already going
               // to fail.
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }
              
               objTid = snfDb.GetDetailsByTID(strFormFactorId,intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime,strTID);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse -TID NOT FOUND IN DB.");
                   Thread.Sleep(100);
                   return strResponse;
               }

               if (strTID == "01")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   strKey = EncryptionManager.GenerateAESKey(objTid.SeedKey, objTid.SerialID, strCurrentDateTime);
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payload, objTid.SeedKey, objTid.SerialID);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   // Same framing rule as the reversal handler: plaintext with "STX" is stored
                   // raw, otherwise it is hex-converted and wrapped.
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = strDecryptedPayload;

               }
               else if (strTID == "02")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   strKey = "<AES_KEY_PREFIX>" + strCurrentDateTime;
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strTID, strCurrentDateTime, payload,
                     string.Empty, string.Empty);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime,strTID);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = strDecryptedPayload;
               }

               bool bool_insert = false;
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineVoidRequest From PED and Insert Into Db ");
               // One row tagged "OV" holding the rewritten payload, the derived or prefixed key,
               // and the JSON taken before decryption.
               bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OV", intThreadId, strKey, strJsonRequest,null);
               if (bool_insert)
               {
                   strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strTID);
                   Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - Send APPROVED response to PED. ");
                   return strResponse;
               }
               // The insert-failure path returns "04" with the same log text as the success path,
               // so the reply code, not the log line, tells the two apart.
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidResponse - Send APPROVED response to PED. ");
               return strResponse;
           }
           catch (Exception ex)
           {
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime,strTID);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + " Error in BuildOfflineVoid - Send FAILED response to PED. " + ex.Message);
               return strResponse;
           }
       }

       /// <summary>
       /// Handles "OVR": a void that must also be reversed. It follows the sale-with-reversal
       /// handler step by step, building the reversal JSON and saving it as "OIVR" or "OR", but the
       /// second row is tagged "OV" instead of "OT". Code "00" requires both inserts to succeed.
       /// </summary>
       public string ProcessOfflineVoidWithRevResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           // All locals, including the SnfDbHandler and SnfHandler instances, are created before
           // the try, so an exception from either constructor is not caught here and goes back to
           // ProcessRequest, which answers NAK.
           string strResponse = string.Empty;
           string strEncryptionFlag = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strFormFactorId = string.Empty;
           string strKey = string.Empty;
           string strDecryptedPayload = string.Empty;
           string payload = string.Empty;
           string strReversalJsonRequest = string.Empty;
           string strJsonRequest = string.Empty;
           TidSetup objTid = new TidSetup();
           var snfDb = new SnfDbHandler();
           var snfHandler = new SnfHandler();
           try
           {
               strEncryptionFlag = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;
               payload = objRequest.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);
               strJsonRequest = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }

               objTid = snfDb.GetDetailsByTID(strFormFactorId,intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime,strEncryptionFlag);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - TID NOT FOUND IN DB.");
                   Thread.Sleep(100);
                   return strResponse;
               }

               if (strEncryptionFlag == "01")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strEncryptionFlag);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   strKey = EncryptionManager.GenerateAESKey(objTid.SeedKey, objTid.SerialID, strCurrentDateTime);
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strEncryptionFlag, strCurrentDateTime, payload, objTid.SeedKey, objTid.SerialID);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strEncryptionFlag);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   }
                   // Same framing rule as the sale-with-reversal handler: plaintext with "STX" is
                   // hex-converted without framing, plaintext without it is converted and wrapped
                   // in STX/ETX.
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = AesdkMethod.ConvertStringToHex(strDecryptedPayload);

               }
               else if (strEncryptionFlag == "02")
               {
                   if (objTid.RSAStatus.Trim() == "1" || objTid.RSAStatus.Trim() == "01")
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "RSA DECRYPTION FAILED", "06", strCurrentDateTime, strEncryptionFlag);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - RSA Decryption Failed by Host.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   strKey = "<AES_KEY_PREFIX>" + strCurrentDateTime;
                   strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, strEncryptionFlag, strCurrentDateTime, payload, string.Empty,
                     string.Empty);
                   if (string.IsNullOrEmpty(strDecryptedPayload))
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "AES DECRYPTION FAILED", "05", strCurrentDateTime, strEncryptionFlag);
                       Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - AES Decryption FAILED.");
                       Thread.Sleep(300);
                       return strResponse;
                   };
                   if (!strDecryptedPayload.Contains("STX"))
                       objRequest.StoreAndForwardRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strDecryptedPayload) + "ETX";
                   else
                       objRequest.StoreAndForwardRequest.HostRequest.payload = AesdkMethod.ConvertStringToHex(strDecryptedPayload);
               }

               // Built from the rewritten payload, so for flags "01" and "02" the reversal JSON
               // refers to the decrypted, hex-converted form, while strJsonRequest still holds the
               // encrypted original.
               strReversalJsonRequest = snfHandler.BuildReversalRequestForBELTETRA(intThreadId, strCurrentDateTime, objRequest.StoreAndForwardRequest.HostRequest.payload, strEncryptionFlag,
                   objRequest.StoreAndForwardRequest.RevTxSeqNum, objRequest.StoreAndForwardRequest.RevOrVoidID, objRequest.StoreAndForwardRequest.RevOrVoidReason,
                   objTid.SeedKey, objTid.SerialID, strJsonRequest);
               bool bool_insert = false;
               // RevTxnType "40" tags the reversal row "OIVR", any other value tags it "OR";
               // unlike the sale-with-reversal handler, this branch writes no log line.
               if (objRequest.StoreAndForwardRequest.RevTxnType == "40")
               {
                   bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OIVR", intThreadId, strKey, strReversalJsonRequest,null);
               }
               else
               {
                   bool_insert = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OR", intThreadId, strKey, strReversalJsonRequest, null);
               }
               if (bool_insert)
               {
                   bool bool_insertisoDb = false;
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineVoidWithRevRequest From PED and Insert Into Db ");
                   // The void row is only attempted once the reversal row is saved; when this
                   // insert fails the reversal row stays and "04" is returned.
                   bool_insertisoDb = snfDb.SaveOfflineAesRequest(objRequest.StoreAndForwardRequest.HostRequest.payload, strCurrentDateTime, "OV", intThreadId, strKey,strJsonRequest,null);
                   if (bool_insertisoDb)
                   {
                       strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strEncryptionFlag);
                       Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - Send APPROVED response to PED. ");
                       return strResponse;
                   }
                   strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strEncryptionFlag);
                   Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - Send DB Insertion FAILED response to PED.");
                   return strResponse;
               }
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strEncryptionFlag);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineVoidWithRevResponse - Send DB Insertion FAILED response to PED.");
               return strResponse;
           }
           catch (Exception ex)
           {
               // Any exception becomes "04" with the flag and txnDateTime read so far, which are
               // empty strings if the failure came before they were assigned.
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strEncryptionFlag);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildOfflineVoidWithReversal handling- Send FAILED response to PED:" + ex.Message);
               return strResponse;
           }
       }
       /// <summary>
       /// Handles "OS": an offline signature. It neither decrypts nor converts anything; after the
       /// payload and terminal checks it saves the raw payload and the request JSON through
       /// SaveOfflineSignRequest with tag "OS". Replies and delays follow the sale handler: "00"
       /// after 100 ms, "04" after 300 ms, and "07" when the terminal row is missing.
       /// </summary>
       public string ProcessOfflineSignatureResponse(int intThreadId, StoreAndForwardJsonRequest objRequest)
       {
           string strResponse = string.Empty;
           string strCurrentDateTime = string.Empty;
           string strTID = string.Empty;
           string strEncryptionFlag = string.Empty;
           string strJsonReq = string.Empty;
           string strFormFactorId = string.Empty;
           var snfDb = new SnfDbHandler();
           TidSetup objTid = new TidSetup();
           try
           {
               strCurrentDateTime = objRequest.StoreAndForwardRequest.HostRequest.txnDateTime;
               strEncryptionFlag = objRequest.StoreAndForwardRequest.HostRequest.encryptionFlag;
               // Here strTID holds the whole raw payload, STX/ETX framing included, and that is
               // the value saved below; the encryption flag is kept separately in
               // strEncryptionFlag for the reply.
               strTID = objRequest.StoreAndForwardRequest.HostRequest.payload;
               strFormFactorId = objRequest.StoreAndForwardRequest.HostRequest.formFactorId;
               // Serialized up front; since nothing changes HostRequest in this handler, the
               // stored JSON matches what was received.
               strJsonReq = JsonHelper.SerializeJson(objRequest.StoreAndForwardRequest.HostRequest, true, false);
               if (string.IsNullOrEmpty(objRequest.StoreAndForwardRequest.HostRequest.payload))
               {
                   return strResponse = "{\"NAK\":{}}";
               }
                // The terminal row is used only as an existence check; RSAStatus, SeedKey and
                // SerialID are never read for signatures.
                objTid = snfDb.GetDetailsByTID(strFormFactorId,intThreadId);
               if (string.IsNullOrEmpty(objTid.TID))
               {
                   strResponse = BuildOfflineResponse(intThreadId, "TID Details Not Found DB", "07", strCurrentDateTime, strEncryptionFlag);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSignatureResponse - TID NOT FOUND IN DB.");
                   System.Threading.Thread.Sleep(100);
                   return strResponse;
               }
               bool bool_insert = false;
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineSignatureRequest From PED and Insert Into Db ");
               // Uses the signature-specific save, which takes no key or reversal argument, unlike
               // the six-argument SaveOfflineAesRequest used for transactions.
               bool_insert = snfDb.SaveOfflineSignRequest(strTID, strCurrentDateTime, "OS", intThreadId, strJsonReq);
               if (bool_insert)
               {
                   strResponse = BuildOfflineResponse(intThreadId, "APPROVED", "00", strCurrentDateTime, strEncryptionFlag);
                   Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSignatureResponse - Send APPROVED response to PED.");
                   System.Threading.Thread.Sleep(100);
                   return strResponse;
               }
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strEncryptionFlag);
               Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSignatureResponse -Database Insertion Failed");
               System.Threading.Thread.Sleep(300);
               return strResponse;

           }
           catch (Exception ex)
           {
               strResponse = BuildOfflineResponse(intThreadId, "Database Insertion Failed", "04", strCurrentDateTime, strEncryptionFlag);
               Log.Error(AesdkMethod.GetThreadID(intThreadId) + "In BuildOfflineSignatureResponse - Error in offline Signature request handling:" + ex.Message);
               // Only this handler also waits 300 ms in its catch block before replying "04"; the
               // transaction handlers return from their catch blocks at once.
               System.Threading.Thread.Sleep(300);
               return strResponse;
           }
       }
        /// <summary>
        /// Builds the JSON reply sent to the PED. strResponse is the human-readable text, not a
        /// JSON string; it goes into HostResponse.response next to responseCode, and txnDateTime
        /// and encryptionFlag are echoed from the request. Returns an empty string when
        /// serialization throws.
        /// </summary>
        public string BuildOfflineResponse(int intThreadId, string strResponse, string strResponseCode, string strDateTime, string strEncFlag)
        {
            string strJsonResponse = string.Empty;
            try
            {
                // The wrapper, the StoreAndForwardResponse and the HostResponse are each created
                // explicitly, because the nested path is written field by field and an unset level
                // would throw a NullReferenceException.
                StoreAndForwardJsonResponse objResponse = new StoreAndForwardJsonResponse();
                objResponse.StoreAndForwardResponse = new StoreAndForwardResponse();
                objResponse.StoreAndForwardResponse.HostResponse = new ServiceProvider.HostApiManager.HostApiBase.HostResponse();
                objResponse.StoreAndForwardResponse.HostResponse.encryptionFlag = strEncFlag;
                objResponse.StoreAndForwardResponse.HostResponse.response = strResponse;
                objResponse.StoreAndForwardResponse.HostResponse.responseCode = strResponseCode;
                objResponse.StoreAndForwardResponse.HostResponse.txnDateTime = strDateTime;
                // Called with (false, false), unlike the (true, false) used when storing request
                // JSON, so the reply may be formatted differently from the stored copies.
                strJsonResponse = JsonHelper.SerializeJson(objResponse, false, false);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildOfflineResponse: " + ex.Message);
            }
            // On failure the empty initial value is returned and only logged, so callers pass an
            // empty string to the PED instead of a NAK.
            return strJsonResponse;
        }
    }
}
