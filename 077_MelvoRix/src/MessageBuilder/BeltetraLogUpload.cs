/*
 * Receives a log file from a PED in hex-encoded pieces, writes each piece to a file in the
 * application's Log folder, and answers every piece with a small JSON code-and-text reply.
 * ProcessRequest first checks that the request has a name and data. It then builds the target path
 * and confirms the path lies directly in the Log folder. Next it prepares the file through
 * DeleteFile and CreateFile, and finally calls AppendDataToFile. The reply codes are "00" for
 * approval, "06" for a bad request, a bad offset or a failed write, and "01" for a failed delete
 * or create or any exception.
 */
using log4net;
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;
using System.IO;
using System.Security;
using System.Threading;

namespace MelvoRix.MessageBuilder
{
    public class BeltetraLogUpload : MessageBase
    {
        /// <summary>
        /// Base directory plus "Log\". IsInLoggerFolder compares full paths against this value, so
        /// the trailing separator must stay.
        /// </summary>
        private string strLoggerPath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "Log" + @"\";
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 
        /// <summary>
        /// Returns the serialized reply on every path, including failures, so the PED always gets a
        /// code and text back.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received BeltetraLogUpload request from PED: " + (AesdkConfig.LOG_DEBUG_MODE == true ? strRequest : strRequest.Length + " length"));

                BeltetraLogUploadJsonRequest request = JsonConvert.DeserializeObject<BeltetraLogUploadJsonRequest>(strRequest);
                // Null-conditional access makes a request with no BeltetraLogUploadRequest object get
                // the "06" reply instead of a null reference.
                if (string.IsNullOrEmpty(request.BeltetraLogUploadRequest?.FileName) || string.IsNullOrEmpty(request.BeltetraLogUploadRequest?.FileData))
                {
                    strResponse = BuildBeltetraLogUploadResponse("06", "Invalid Request format");
                    return strResponse;
                }
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "FileName: " + request.BeltetraLogUploadRequest.FileName);
                // The stored name keeps the part before the first dot and the part after the last
                // dot. It adds the serial number and the current date in yyyyMMdd form. For
                // example, "trace.txt" becomes "trace_<serial>_<yyyyMMdd>.txt", and "a.b.log"
                // becomes "a_<serial>_<yyyyMMdd>.log", which drops the middle segment.
                string[] filenameArr= request.BeltetraLogUploadRequest.FileName.Split('.');
                string stringFileName = request.BeltetraLogUploadRequest.FileName;
                string stringFilExtension = string.Empty;
                string currDate = System.DateTime.Now.ToString("yyyyMMdd");
                // A name without a dot leaves the extension empty, so the built path ends in a
                // bare ".".
                if (filenameArr.Length>1)
                {
                    stringFileName = filenameArr[0];
                    stringFilExtension = filenameArr[filenameArr.Length - 1];
                }
                stringFileName= strLoggerPath + stringFileName +"_"+ request.BeltetraLogUploadRequest.SerialNumber + "_"+currDate +"."+ stringFilExtension;
                // A name with directory parts that resolves to any folder other than Log itself,
                // including a subfolder, gets the "06" reply and nothing is written.
                if (!IsInLoggerFolder(stringFileName))
                {
                    strResponse = BuildBeltetraLogUploadResponse("06", "Invalid Request format");
                    return strResponse;
                }
                // Offset zero marks the first piece of an upload, so any earlier file with the
                // same built name is removed. A missing file still counts as a successful delete.
                if (request.BeltetraLogUploadRequest.FileOffset == 0)
                {
                    if (DeleteFile(stringFileName, intThreadId))
                        Thread.Sleep(100);
                    else
                        return BuildBeltetraLogUploadResponse("01", "Unable to delete the file");
                }
                // This runs for later pieces too. A file deleted between pieces is recreated
                // empty, and the next piece starts it again.
                if (!File.Exists(stringFileName))
                {
                    if (CreateFile(stringFileName, intThreadId))
                        Thread.Sleep(100);
                    else
                        return BuildBeltetraLogUploadResponse("01", "Unable to create the file");
                }
                // This check comes after the delete and create steps. A first piece with a bad
                // offset has therefore already emptied or created the file before it is rejected.
                if (request.BeltetraLogUploadRequest.FileSize < request.BeltetraLogUploadRequest.FileOffset)
                {
                    strResponse =  BuildBeltetraLogUploadResponse("06", "Offset is greater than FileSize");
                    return strResponse;
                }
                // The data is written at the current end of the file, so pieces must arrive in
                // order. The offset does not position the write.
                bool bFlag = AppendDataToFile(stringFileName, request.BeltetraLogUploadRequest.FileOffset, request.BeltetraLogUploadRequest.PacketSize,request.BeltetraLogUploadRequest.FileData, intThreadId);
                if (bFlag)
                {
                    strResponse = BuildBeltetraLogUploadResponse("00", "Approval");
                }
                else
                {
                    strResponse = BuildBeltetraLogUploadResponse("06", "Unable to write Data in file");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including malformed JSON, yields "01" with the text "Invalid
                // Request format".
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessBeltetraLogUploadRequest: " + ex.Message);
                strResponse = BuildBeltetraLogUploadResponse("01", "Invalid Request format");
            }
            return strResponse;
        }

        /// <summary>
        /// Resolves the full path, takes its directory, and appends one separator. It then compares
        /// that directory with the full Log path, ignoring case. For example, "C:\App\Log\x.txt"
        /// gives "C:\App\Log\", which matches. "C:\App\Log\sub\x.txt" gives "C:\App\Log\sub\",
        /// which does not match.
        /// </summary>
        private bool IsInLoggerFolder(string strFilePath)
        {
            string folderPath = Path.GetDirectoryName(Path.GetFullPath(strFilePath));
            return folderPath != null && string.Equals(folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, Path.GetFullPath(strLoggerPath), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false instead of throwing when the hex conversion or the write fails.
        /// ProcessRequest turns that false into the "06" reply.
        /// </summary>
        public bool AppendDataToFile(string strFilePath,int fileOffset,int packetsize, string dataToWrite, int intThreadId)
        {
            try
            {
                // FileData is hex text, so every two characters become one byte before the write.
                byte[] writtenDataBytes = AesdkMethod.ConvertHexToByte(dataToWrite);
                using (FileStream fileStream = new FileStream(strFilePath, FileMode.Append, FileAccess.Write))
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Current File length ==>" +fileStream.Length);
                    fileStream.Write(writtenDataBytes, 0, writtenDataBytes.Length);
                }                
                // Outside debug mode, the log shows the request offset followed by " bytes" rather
                // than the count of bytes written.
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Write to file ==>" + (AesdkConfig.LOG_DEBUG_MODE ==true ? dataToWrite :  fileOffset + " bytes"));
                return true;
            }
            catch(Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in AppendDataToFile: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns true whether it creates the file or finds it already there, and false only when
        /// an exception occurs.
        /// </summary>
        public bool CreateFile(string strFileName, int intThreadId)
        {
            try
            {
                if (!File.Exists(strFileName))
                {
                    // Closing the stream at once releases the handle, so AppendDataToFile can open
                    // the file for writing afterwards.
                    File.Create(strFileName).Close();
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "File created, return true.");
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "File already created, return true.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in CreateFile: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// A missing file also returns true, so a first piece with no earlier upload goes ahead.
        /// False comes only from an exception, for example when the file is locked.
        /// </summary>
        public bool DeleteFile(string strFileName, int intThreadId)
        {
            try
            {
                if(File.Exists(strFileName))
                {
                    File.Delete(strFileName);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "File deleted successfully, return true.");
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "File not found, return true.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in DeleteFile: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Wraps the code and text in the nested response object and serializes it as the reply
        /// string for every outcome of ProcessRequest.
        /// </summary>
        public string BuildBeltetraLogUploadResponse(string strResponseCode, string strResponseText)
        {
            string strResponse = string.Empty;
            BeltetraLogUploadJsonResponse response = new BeltetraLogUploadJsonResponse();
            response.BeltetraLogUploadResponse = new BeltetraLogUploadResponse();
            response.BeltetraLogUploadResponse.ResponseCode = strResponseCode;
            response.BeltetraLogUploadResponse.ResponseText = strResponseText;
            strResponse = JsonHelper.SerializeJson(response, false, false);
            return strResponse;
        }
    }

    public class BeltetraLogUploadJsonRequest
    {
        public BeltetraLogUploadRequest BeltetraLogUploadRequest { get; set; }
    }

    /// <summary>
    /// FileSize and FileOffset are compared to reject an offset beyond the size. FileData is hex
    /// text, and SerialNumber becomes part of the stored file name.
    /// </summary>
    public class BeltetraLogUploadRequest
    {
        public int FileSize { get; set; }
        public int FileOffset { get; set; }
        public int PacketSize { get; set; }
        public string FileName { get; set; }
        public string FileData { get; set; }
        public string SerialNumber { get; set; }
    }

    public class BeltetraLogUploadJsonResponse
    {
        public BeltetraLogUploadResponse BeltetraLogUploadResponse { get; set; }
    }

    public class BeltetraLogUploadResponse
    {
        public string ResponseCode { get; set; }
        public string ResponseText { get; set; }

    }
}
