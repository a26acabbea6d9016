/*
 * Packages past log files into one zip, sends it to a remote server through a WinSCP session, and
 * then marks the sent files so later runs skip them. UploadLog first purges files that were marked
 * long ago. Once only, it also marks files older than three days. It then scans the log folder for
 * unsent files and opens a session, trying SFTP, SCP and FTP in turn. Next it builds a dated
 * folder tree on the server, zips the files and uploads the archive. The session field is shared
 * with CreateDirectory, so the folder steps must come after the session is opened. Every filter
 * and purge step keys on the UPLOADED_ file name prefix.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ServiceManager.UtilityManager;
using WinSCP;
using System.Reflection;
using Ionic.Zip;
using ServiceManager.SecurityManager;

namespace ServiceManager.LoggerManager
{
    public class ClUploadLog
    {
        /// <summary>
        /// Logger named after the declaring type; every message here is prefixed with
        /// GlobalVar.gThreadNo(1).
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A new session is created in each UploadLog call and disposed in its finally block.
        /// CreateDirectory reads this field, so it must only be called after UploadLog has tried to
        /// open the session.
        /// </summary>
        private WinSCP.Session session = null;
        /// <summary>
        /// Upload log file at SFTP Server
        /// </summary>
        /// <param name="JSONPARAMS">JSONPARAMS</param>
        public void UploadLog(JSONPARAMS objJSONPARAMS)
        {
            // Returns before touching the log folder, so an unregistered install neither purges,
            // renames nor uploads anything.
            if (!AESDK_CONFIG.IS_REGISTERED)
            {
                log.Info(GlobalVar.gThreadNo(1) + "AESDK not registered - LOG UPLOAD PROCESS SKIPPED");
                return;
            }
            log.Info(GlobalVar.gThreadNo(1) + "# UPLOAD AESDDK LOGS - PROCESS STARTED");
            log.Info(GlobalVar.gThreadNo(1) + "# Machine Name - " + HardwareInfo.GetMachineName());

            //Code for log upload start, pending files upload
            DeleteOldLogFiles();
            // The purge runs before the one-time rename, so files marked in this run are only
            // deleted by a later run that finds them old enough.
            RenameOldLogFiles();
            //Code for log upload end, pending files upload
            string szIP = string.Empty, szUsername = string.Empty, szPassword = string.Empty, szPath = string.Empty;
            // The usual SFTP port. It is replaced only when HOST_PORT is non-empty, and the same
            // port is kept for the SCP and FTP fallbacks below.
            int szPort = 22;

            string strTID = AESDK_CONFIG.TERMINAL_ID;
            string strDLLPath = AESDK_CONFIG.ADSDK_DLL_PATH;
            string File_1 = null;
            string File_2 = null;
            string File_3 = null;
            string File_4 = null;
            string File_5 = null;
            string strHostPath = string.Empty;
            string strSID = AESDK_CONFIG.STORE_ID;
            string strTErminal_ID = AESDK_CONFIG.TERMINAL_ID;
            string strCID = Convert.ToString(AESDK_CONFIG.CORPORATE_ID);

            try
            {
                string strHardwareId = HardwareInfo.GetMachineName();
                session = new Session();
                szIP = objJSONPARAMS.HOST_IP;
                szUsername = objJSONPARAMS.HOST_USERNAME;
                szPassword = objJSONPARAMS.HOST_PASSWORD;
                strHostPath = objJSONPARAMS.HOST_PATH;
                // int.Parse throws on a non-numeric port. The outer catch then logs an upload
                // failure, and the finally block still disposes the session.
                if (!string.IsNullOrEmpty(objJSONPARAMS.HOST_PORT)) szPort = int.Parse(objJSONPARAMS.HOST_PORT);

                // Host, user name and password must all be non-empty. Otherwise nothing is opened
                // and only a log line is written.
                if (!string.IsNullOrEmpty(szIP) && !string.IsNullOrEmpty(szUsername) && !string.IsNullOrEmpty(szPassword))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Opening session 1");
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        PortNumber = szPort,
                        HostName = szIP,
                        UserName = szUsername,
                        Password = szPassword,
                        GiveUpSecurityAndAcceptAnySshHostKey  = true
                    };

                    log.Info(GlobalVar.gThreadNo(1) + "Session created");

                    DateTime yesterday = DateTime.Now;
                    string strPath = "/tmp/";

                    string strFileName = yesterday.AddDays(-1).ToString("yyyyMMdd") + ".log";
                    strDLLPath = strDLLPath + "log\\TELBEDOR_ESDK_" + strFileName;
                    File_1 = strDLLPath;
                    File_2 = strDLLPath.Replace("TELBEDOR_ESDK_", "TELBEDOR_ESDK_BUILDMGR_");
                    File_3 = strDLLPath.Replace("TELBEDOR_ESDK_", "TELBEDOR_BOREG_");
                    File_4 = strDLLPath.Replace("TELBEDOR_ESDK_", "TELBEDOR_REG_");
                    File_5 = strDLLPath.Replace("TELBEDOR_ESDK_", "TelbedorCreditService_");
                    string File_6 = strDLLPath.Replace("TELBEDOR_ESDK_", "TELBEDOR_ESDK_SnF_");
                    string File_7 = strDLLPath.Replace("TELBEDOR_ESDK_", "ADSDK_");

                    // The upload set comes from the folder scan, which picks every unsent log
                    // older than today.
                    List<string> lstFileList = GetFileNamesToUpoad();
                    string[] FilesToBeUploaded = { File_1, File_2, File_3, File_4, File_5, File_6, File_7 };

                    // The array is sized to the scanned list and filled in the list's order, so
                    // its length always equals lstFileList.Count.
                    FilesToBeUploaded = new string[lstFileList.Count];
                    if (lstFileList.Count > 0)
                    {
                        int iCount = 0;
                        foreach (string file in lstFileList)
                        {
                            FilesToBeUploaded[iCount] = file;
                            iCount++;
                        }
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "Files to upload today : " + FilesToBeUploaded.Length);

                    // Returning here still runs the finally block, which disposes the unopened
                    // session.
                    if (lstFileList.Count == 0)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "No files to upload.");

                        return;
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "Filenames added in list");

                    session.DisableVersionCheck = true;
                    // Fallback chain on one options object: SFTP, then SCP, then FTP, each with
                    // the same host, port and credentials. If all three fail, only an error is
                    // logged and the method continues; the remote folder calls below then fail
                    // inside CreateDirectory's own catch.
                    try
                    {
                        session.Open(sessionOptions);
                        log.Info(GlobalVar.gThreadNo(1) + "session opened using Sftp");
                    }
                    catch (Exception excSession)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "session not opened using Sftp: " + excSession.Message);
                        try
                        {
                            sessionOptions.Protocol = Protocol.Scp;
                            session.Open(sessionOptions);
                            log.Info(GlobalVar.gThreadNo(1) + "session opened using Scp");
                        }
                        catch (Exception excSCP)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "session not opened using Scp: " + excSCP.Message);

                            try
                            {
                                sessionOptions.Protocol = Protocol.Ftp;
                                session.Open(sessionOptions);
                                log.Info(GlobalVar.gThreadNo(1) + "session opened using Ftp");
                            }
                            catch (Exception excFTP)
                            {
                                log.Error(GlobalVar.gThreadNo(1) + "session not opened using Ftp: " + excFTP.Message);
                            }
                        }
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "WINSCP session opened successfully");

                    // Default remote root, used when the host response carries no path.
                    string strPath1 = "/home/sftpuser/AESDK/";
                    if (!string.IsNullOrEmpty(strHostPath))
                    {
                        strPath1 = strHostPath;
                        log.Info(GlobalVar.gThreadNo(1) + "Path taken from host response : " + strPath1);
                    }

                    // A root without 'AESDK' gets that folder appended as plain text, so '/data/'
                    // becomes '/data/AESDK/'. The host path is therefore expected to end in '/'.
                    if (!strPath1.Contains("AESDK"))
                    {
                        strPath1 = strPath1 + "AESDK/";
                    }
                    // Levels are created one by one because a child folder needs its parent. The
                    // return values are not checked, so a failed level only shows in the log. The
                    // final layout is root/CID/year/month/day/SID/TID_machine/.
                    bool isDirectoryCreated = CreateDirectory(strPath1, "AESDK");
                    strPath1 = strPath1 + strCID + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "Corporate");

                    // Year, month and day come from the clock at upload time and are not
                    // zero-padded, so month 3 gives '3/' rather than '03/'.
                    strPath1 = strPath1 + System.DateTime.Now.Year.ToString() + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "Year");

                    strPath1 = strPath1 + System.DateTime.Now.Month.ToString() + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "Month");

                    strPath1 = strPath1 + System.DateTime.Now.Day.ToString() + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "Date");

                    strPath1 = strPath1 + strSID + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "SID");

                    // The machine name is appended to the terminal id, so two machines that share
                    // a terminal id still get separate folders.
                    strPath1 = strPath1 + strTErminal_ID + "_" + strHardwareId + "/";
                    isDirectoryCreated = CreateDirectory(strPath1, "TID");

                    strPath = strPath1;

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;
                    // Upload files



                    string strZIPPath = AppDomain.CurrentDomain.BaseDirectory + strTID + ".zip";
                    // Each existing file is stored under a folder named by the terminal id inside
                    // the archive. Missing files are logged and skipped, so the archive can hold
                    // fewer entries than the list.
                    using (ZipFile zip = new ZipFile())
                    {
                        foreach (string strFilePath in FilesToBeUploaded)
                        {
                            //Add Permanent path in to ZIP
                            FileInfo fileInfo = new FileInfo(strFilePath);
                            if (fileInfo.Exists)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Log file added into zip : " + strFilePath);
                                zip.AddFile(strFilePath, strTID);
                            }
                            else
                            {
                                log.Info(GlobalVar.gThreadNo(1) + strFilePath + " log file not exists");
                            }
                        }
                        // Saved in the application base directory and named after the terminal id,
                        // so each run reuses the same local path.
                        zip.Save(strZIPPath);
                    }

                    //File_1 path taken to upload zip file
                    File_1 = AppDomain.CurrentDomain.BaseDirectory + "\\" + strTID + ".zip";
                    log.Info(GlobalVar.gThreadNo(1) + "Log Added in Zip file : " + File_1);

                    // File_1 now names the archive just saved, not a log file.
                    if (File.Exists(File_1))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Log file to upload : " + strTID + ".zip");
                        log.Info(GlobalVar.gThreadNo(1) + "Log file to upload : " + File_1);
                        TransferOperationResult transferResult;
                        // remove is false, so the local zip stays for the delete step below. Check
                        // throws if any transfer failed; that jumps to the outer catch and skips
                        // both the renaming and the temp zip deletion.
                        transferResult = session.PutFiles(File_1, strPath, false, transferOptions);

                        // Throw on any error
                        transferResult.Check();

                        // Print results
                        foreach (TransferEventArgs transfer in transferResult.Transfers)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Upload of " + transfer.FileName + " succeeded");
                            // The whole scanned list is renamed once a transfer is reported, so
                            // those files drop out of the next scan.
                            RenameLogFilesAfterUploadComplete(lstFileList);
                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "log file not exists.");
                    }
                    try
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "temp zip file to delete : " + File_1);
                        // File.Delete does not throw for an absent file, so this also covers the
                        // branch where no zip was found.
                        File.Delete(File_1);
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Error deleting temp zip file=> " + ex.Message);
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Not received upload credentials");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Upload Log Fail:" + ex.Message);
            }
            finally
            {
                // Runs on every exit path, including the early returns and failed session opens.
                if (session != null) session.Dispose();
            }
        }

        /// <summary>
        /// This function returns list of files to be uplaoded
        /// </summary>
        /// <returns>files list</returns>
        private List<string> GetFileNamesToUpoad()
        {
            // If the folder scan throws, the list comes back empty, and UploadLog then stops with
            // "No files to upload".
            List<string> lstFiles = new List<string>();
            try
            {
                // The same Log folder is scanned by the purge and the one-time rename steps.
                string path = AESDK_CONFIG.ADSDK_DLL_PATH + @"\Log";
                string[] files = Directory.GetFiles(path);
                DateTime d = DateTime.Now;
                // Today's file may still be written to, so any path containing today's stamp plus
                // '.log' is left for a later run.
                string filenameToday = d.ToString("yyyyMMdd") + ".log";

                foreach (var file in files)
                {
                    // These are substring checks on the full path, so the prefix or '.log'
                    // anywhere in the path counts; for example, a file named x.log.bak also
                    // passes.
                    if (!file.Contains(filenameToday) && !file.Contains("UPLOADED_") && (file.Contains(".log")))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Added in LIST : " + file);
                        lstFiles.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetFileNamesToUpoad : " + ex.Message);
            }
            log.Info(GlobalVar.gThreadNo(1) + "Total files added in LIST : " + lstFiles.Count);
            return lstFiles;
        }

        /// <summary>
        /// This method rename the old log files which are x days old and matches file pattern which is to search other log deliveries.  
        /// And marks log file records as UPLOADED 
        /// </summary>
        private void RenameOldLogFiles()
        {
            log.Info(GlobalVar.gThreadNo(1) + "In RenameOldLogFiles");
            try
            {
                string path = AESDK_CONFIG.ADSDK_DLL_PATH + @"\Log";
                string[] files = Directory.GetFiles(path);
                // Acts as a one-time switch: once any file carries the prefix, the marking block
                // below no longer runs.
                bool noUploadedFiles = true;

                foreach (var file1 in files)
                {
                    if (file1.Contains("UPLOADED_"))
                    {
                        noUploadedFiles = false;
                        break;
                    }
                }

                if (noUploadedFiles)
                {
                    int rename_file_total = 0;
                    foreach (string file in files)
                    {
                        FileInfo f = new FileInfo(file);
                        DateTime d = f.LastWriteTime;
                        double daysOld = DateTime.Now.Subtract(d).TotalDays;
                        // TotalDays is fractional, so a file 3.5 days old is renamed and one
                        // exactly 3 days old is not. Every file in the folder is tested, not only
                        // .log files.
                        if (daysOld > 3)
                        {
                            string displayFileName = file;
                            // Inserting after the last backslash prefixes the file name, not the
                            // folder: ...\Log\a.log becomes ...\Log\UPLOADED_a.log. A failed move
                            // throws to the catch below and stops the remaining renames.
                            displayFileName = displayFileName.Insert(displayFileName.LastIndexOf(@"\") + 1, "UPLOADED_");
                            File.Move(file, displayFileName);
                            rename_file_total++;
                        }
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "Total files renamed : " + rename_file_total.ToString());
                    
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "NEW CODE EXECUTION DONE EARLIER");
                }

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in RenameOldLogFiles : " + ex.Message);
            }
        }

        private void DeleteOldLogFiles()
        {
            // The value comes from PURGE_LOG_FILES before it is used.
            int number_of_days_to_purge_log = 30;
            log.Info(GlobalVar.gThreadNo(1) + "In DeleteOldLogFiles");
            try
            {
                string path = AESDK_CONFIG.ADSDK_DLL_PATH + @"\Log";
                string[] files = Directory.GetFiles(path);
                number_of_days_to_purge_log = AESDK_CONFIG.PURGE_LOG_FILES;
                int count = 0;
                foreach (string file in files)
                {
                    // Only files already marked as uploaded are ever purged; unsent logs are kept
                    // however old they are.
                    if (file.Contains("UPLOADED_"))
                    {
                        FileInfo f = new FileInfo(file);
                        DateTime d = f.LastWriteTime;
                        // Days is truncated. With a limit of 30, a file 29.9 days old gives 29 and
                        // stays, while one 30.2 days old gives 30 and is deleted. A limit of 0
                        // deletes every marked file.
                        if (DateTime.Now.Subtract(d).Days >= number_of_days_to_purge_log)
                        {
                            // A delete that throws ends the loop through the catch below, so later
                            // files wait for the next run.
                            File.Delete(file);
                            count++;
                        }
                    }
                }
                log.Info(GlobalVar.gThreadNo(1) + "Total files deleted : " + count.ToString());
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in DeleteOldLogFiles : " + ex.Message);
            }
        }

        /// <summary>
        /// This method renames log files with prefix as UPLOADED_ after upload finish
        /// </summary>
        /// <param name="lstUplaodedLogFiles"></param>
        private void RenameLogFilesAfterUploadComplete(List<string> lstUplaodedLogFiles)
        {
            log.Info(GlobalVar.gThreadNo(1) + "In RenameLogFilesAfterUploadComplete");
            try
            {
                int count = 0;
                foreach (string file in lstUplaodedLogFiles)
                {
                    // Each file has its own try, so a move that fails, for example because the
                    // target name already exists, is logged and the rest are still processed.
                    try
                    {
                        string displayFileName = file;
                        displayFileName = displayFileName.Insert(displayFileName.LastIndexOf(@"\") + 1, "UPLOADED_");
                        File.Move(file, displayFileName);
                        count++;
                    }

                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in RenameLogFilesAfterUploadComplete on rename file " + file + ": " + ex.Message);
                        continue;
                    }
                }
                log.Info(GlobalVar.gThreadNo(1) + "Total files in list : " + lstUplaodedLogFiles.Count);
                log.Info(GlobalVar.gThreadNo(1) + "Total files renamed : " + count);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in RenameLogFilesAfterUploadComplete : " + ex.Message);
            }
        }

        /// <summary>
        /// This method checks dir existance and create on if not exists
        /// </summary>
        /// <param name="strDirectoryToCreate">Directory which should be exists</param>
        /// <param name="createFor">For which type of dir we are checking existance</param>
        /// <returns>true if directory exists or create successfulyy</returns>
        private bool CreateDirectory(string strDirectoryToCreate, string createFor)
        {
            try
            {
                // FileExists reports whether the remote path exists, whether it is a file or a
                // folder. Any error, including a session that never opened, is logged and returns
                // false instead of throwing.
                if (session.FileExists(strDirectoryToCreate))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Directory for " + createFor + " exists");
                    return true;
                }
                else
                {
                    session.CreateDirectory(strDirectoryToCreate);
                    log.Info(GlobalVar.gThreadNo(1) + "Directory for " + createFor + "  created successfully");
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Created Directory Fail for " + createFor + ":" + ex.Message);
                return false;
            }
        }
    }
}
