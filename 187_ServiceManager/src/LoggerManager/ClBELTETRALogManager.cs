/*
 * Receives a log file from a device in pieces and rebuilds it on disk under the application's Log
 * folder. ProcessBELTETRALog drives each request in this order. ParseLogRequest turns the
 * ampersand/equals text into a FILEDOWNLOADER, and the target path is built from the name, serial
 * number and today's date. IsInsideLogFolder keeps that path inside the Log folder, and an offset
 * of 0 deletes any earlier copy. CreateFile and AppendToFile then add the converted bytes to the
 * end of the file. Every outcome, exceptions included, goes back as a string from
 * BuildBELTETRALogResponse rather than being thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using ServiceManager.UtilityManager;

namespace ServiceManager.LoggerManager
{
    public class ClBELTETRALogManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Folder under the application base directory. The trailing backslash lets file names be
        /// appended directly, and this is also the base IsInsideLogFolder compares against.
        /// </summary>
        private readonly string strLoggerPath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "Log\\";

        /// <summary>
        /// This method is used to process logs.
        /// </summary>
        public string ProcessBELTETRALog(string strRequest)
        {
            string strLogResponse = string.Empty;
            try
            {
                // In debug mode the whole request is logged; otherwise only its length is logged,
                // so file data stays out of the log.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Logger request received ==>" + (ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE ? strRequest : strRequest.Length + " length."));

                // ParseLogRequest does not throw. On malformed input it returns whatever fields
                // were filled before the failure, so the null checks below are what reject a bad
                // request.
                FILEDOWNLOADER objFileDownLoader = ParseLogRequest(strRequest);

                // Both a name and data are required; a request lacking either gets code 06.
                if (string.IsNullOrEmpty(objFileDownLoader.FILENAME) || string.IsNullOrEmpty(objFileDownLoader.FILEDATA))
                {
                    strLogResponse = BuildBELTETRALogResponse("06", "Invalid Request format");
                    return strLogResponse;
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "FileName 1 " + objFileDownLoader.FILENAME);
                    // Only the first and last dot-separated parts are kept: 'trace.old.log' gives
                    // name 'trace' and extension 'log'. A name with no dot gets an empty
                    // extension, so the built path ends in a bare dot.
                    String[] fileNameSplit = objFileDownLoader.FILENAME.Split('.');

                    string fileExtension = string.Empty;
                    string FileNameFirst = string.Empty;

                    // The date stamp is taken from the local clock on each request, so pieces of
                    // one transfer reach the same file only while the date stays the same.
                    string strDate = DateTime.Now.ToString("yyyyMMdd");

                    if (fileNameSplit.Length > 1)
                    {
                        FileNameFirst = fileNameSplit[0];
                        fileExtension = fileNameSplit[fileNameSplit.Length - 1];
                    }
                    else
                    {
                        FileNameFirst = objFileDownLoader.FILENAME;
                    }


                    // Example: FILENAME 'trace.log' and SERIALNUMBER 'S1' give
                    // Log\trace_S1_yyyyMMdd.log. A missing serial number concatenates as empty,
                    // giving 'trace__yyyyMMdd.log'.
                    FileNameFirst = strLoggerPath + FileNameFirst + "_" + objFileDownLoader.SERIALNUMBER + "_" + strDate + "." + fileExtension;

                    // A name with '..' segments could resolve outside the Log folder; such
                    // requests get the same 06 reply as a malformed one.
                    if (!IsInsideLogFolder(FileNameFirst))
                    {
                        strLogResponse = BuildBELTETRALogResponse("06", "Invalid Request format");
                        return strLogResponse;
                    }

                    // Offset 0 marks the first piece, so any file left from an earlier transfer
                    // with the same name is removed. DeleteFile also returns true when there was
                    // nothing to delete.
                    if (objFileDownLoader.FILEOFFSET == 0)
                    {
                        if (DeleteFile(FileNameFirst))
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            strLogResponse = BuildBELTETRALogResponse("01", "Unable to create file");
                            return strLogResponse;
                        }
                    }
                    // Checked for every piece. CreateFile only runs when the file is absent, so
                    // later pieces go straight to appending.
                    if (!(System.IO.File.Exists(FileNameFirst)))
                    {
                        if (CreateFile(FileNameFirst))
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            strLogResponse = BuildBELTETRALogResponse("01", "Unable to create file");
                            return strLogResponse;
                        }

                    }
                    // This check comes after the file is created, so a rejected first piece still
                    // leaves an empty file behind.
                    if (objFileDownLoader.FILESIZE < objFileDownLoader.FILEOFFSET)
                    {
                        strLogResponse = BuildBELTETRALogResponse("06", "Offset is greater than FileSize");
                        return strLogResponse;
                    }
                    // FILEOFFSET is already an int, so Convert.ToInt32 passes it through
                    // unchanged. The bytes are written with FileMode.Append, so they land at the
                    // current end of the file whatever the offset value.
                    bool status = AppendToFile(FileNameFirst, Convert.ToInt32(objFileDownLoader.FILEOFFSET), objFileDownLoader.FILEDATA);
                    if (status)
                        strLogResponse = BuildBELTETRALogResponse("00", "Approve");
                    else
                        strLogResponse = BuildBELTETRALogResponse("06", "Unable to write");
                }
            }
            catch (Exception excpt)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in ProcessBELTETRALog ==>" + excpt.Message);
                // Any unexpected exception is reported as code 01, with the same text as a format
                // error.
                strLogResponse = BuildBELTETRALogResponse("01", "Invalid Request format");
            }
            return strLogResponse;
        }

        /// <summary>
        /// This method checks that a file path lies within the log folder.
        /// </summary>
        private bool IsInsideLogFolder(string strFilePath)
        {
            // Both paths go through GetFullPath, so '..' segments are collapsed before the
            // comparison.
            string strBase = Path.GetFullPath(strLoggerPath);
            if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                strBase += Path.DirectorySeparatorChar;
            string strFull = Path.GetFullPath(strFilePath);
            // The prefix includes the separator, so a sibling folder such as 'LogX' does not
            // match. The match is case-insensitive, and the length check rejects the folder path
            // itself.
            return strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase) && strFull.Length > strBase.Length;
        }

        /// <summary>
        /// This method builds the BELTETRA log Response
        /// </summary>
        string BuildBELTETRALogResponse(string strRespCode, string strRespText)
        {
            StringBuilder sbResp = new StringBuilder();
            // The reply mirrors the request framing, e.g.
            // <FILEDOWNLOADER>&ResponseCode=00&ResponseText=Approve</FILEDOWNLOADER>. The codes
            // used are 00 for success, 01 for create failures and exceptions, and 06 for format,
            // offset and write failures.
            sbResp.Append("<FILEDOWNLOADER>");
            sbResp.Append("&ResponseCode=");
            sbResp.Append(strRespCode);
            sbResp.Append("&ResponseText=");
            sbResp.Append(strRespText);
            sbResp.Append("</FILEDOWNLOADER>");
            return sbResp.ToString();
        }

        /// <summary>
        /// This method is used to create a file.
        /// </summary>
        bool CreateFile(string strFileName)
        {
            try
            {
                if (!System.IO.File.Exists(strFileName))
                {
                    // File.Create returns an open stream; closing it at once releases the handle
                    // so AppendToFile can open the file.
                    System.IO.File.Create(strFileName).Close();
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File created, return true.");
                    return true;
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File already created, return true.");
                    // An existing file counts as success.
                    return true;
                }

            }
            catch (Exception excpt)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in CreateFile ==>" + excpt.Message);
                return false;
            }
        }

        /// <summary>
        /// This method deletes file
        /// </summary>
        bool DeleteFile(string strFileName)
        {
            try
            {
                if (System.IO.File.Exists(strFileName))
                {
                    System.IO.File.Delete(strFileName);

                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File deleted, return true.");
                    return true;
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File not found, return true.");
                    return true;
                }

            }
            catch (Exception excpt)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in DeleteFile ==>" + excpt.Message);
                // Any exception yields false, which the caller turns into code 01.
                return false;
            }
        }

        /// <summary>
        /// This method is used to write to the file
        /// </summary>
        bool AppendToFile(string strFilePath, int fileOffset, string DataToWrite)
        {
            try
            {
                // The FILEDATA text is converted to raw bytes by UtilsMethods.HexstringToByte. If
                // the conversion throws, the catch below reports it as a write failure.
                Byte[] Data = UtilsMethods.HexstringToByte(DataToWrite);

                // Opens write-only with the position at the end of the file. The using block
                // flushes and closes the stream before the method returns.
                using (System.IO.FileStream writeStream = new System.IO.FileStream(strFilePath, System.IO.FileMode.Append, System.IO.FileAccess.Write))
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Current File length ==>" + writeStream.Length);
                    writeStream.Write(Data, 0, Data.Length);
                }
                // Outside debug mode, the number logged here is the fileOffset value.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Write to file ==>" + ((ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE) ? DataToWrite : fileOffset + " bytes"));
                return true;
            }
            catch (Exception excpt)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in AppendToFile ==>" + excpt.Message);
                return false;
            }
        }

        /// <summary>
        /// This method is used to parse LOG XML.
        /// </summary>
        FILEDOWNLOADER ParseLogRequest(string strLogRequest)
        {
            FILEDOWNLOADER objLogDnld = new FILEDOWNLOADER();
            try
            {
                // Strips the framing markers so that only the key/value text remains for
                // splitting.
                strLogRequest = strLogRequest.Replace("<<STX>><FILEDOWNLOADER>", string.Empty);
                strLogRequest = strLogRequest.Replace("</FILEDOWNLOADER><<ETX>>", string.Empty);

                // Rewrites '&key=value' pairs as '<key>value', so one split on '<' and another on
                // '>' yield key and value. Example: '&FILENAME=a.log&FILEOFFSET=0' becomes
                // '<FILENAME>a.log<FILEOFFSET>0', which splits into '', 'FILENAME>a.log' and
                // 'FILEOFFSET>0'. The empty first piece has no '>' and is skipped. A value that
                // itself contains '&' or '=' is cut at that character.
                strLogRequest = strLogRequest.Replace('&', '<');
                strLogRequest = strLogRequest.Replace('=', '>');

                string[] Logs = Regex.Split(strLogRequest.ToString(), "<");
                for (int i = 0; i < Logs.Length; i++)
                {
                    string[] Data = Logs[i].Split('>');
                    if (Data.Length > 1)
                    {
                        // Keys match case-insensitively after trimming; a repeated key overwrites
                        // the earlier value.
                        switch (Data[0].ToUpper().Trim())
                        {
                            case "FILENAME":
                                objLogDnld.FILENAME = Data[1];
                                break;

                            case "FILESIZE":
                                // A non-numeric size or offset throws here and ends the loop, so
                                // any fields after it stay unset.
                                objLogDnld.FILESIZE = Convert.ToInt32(Data[1]);
                                break;

                            case "FILEOFFSET":
                                objLogDnld.FILEOFFSET = Convert.ToInt32(Data[1]);
                                break;

                            case "PACKETSIZE":
                                objLogDnld.PACKETSIZE = Convert.ToInt32(Data[1]);
                                break;

                            case "FILEDATA":
                                objLogDnld.FILEDATA = Data[1];
                                break;

                            case "DATETIME":
                                objLogDnld.DATETIME = Data[1];
                                break;

                            case "SERIALNUMBER":
                                objLogDnld.SERIALNUMBER = Data[1];
                                break;
                            default:
                                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Invalid key value pair received.");
                                break;
                        }
                    }
                }
            }
            catch (Exception excpt)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in ParseLogRequest ==>" + excpt.Message);
            }
            // Returned even after an exception; the result is never null.
            return objLogDnld;
        }
    }

    /// <summary>
    /// Holds one parsed request. Numeric fields default to 0 when absent, so a request with no
    /// FILEOFFSET is treated as the first piece.
    /// </summary>
    public class FILEDOWNLOADER
    {
        public string FILENAME { get; set; }
        public int FILESIZE { get; set; }
        public int FILEOFFSET { get; set; }
        public int PACKETSIZE { get; set; }
        public string FILEDATA { get; set; }
        public string DATETIME { get; set; }
        public string SERIALNUMBER { get; set; }

    }
}
