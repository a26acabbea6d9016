/*
 * Registers labelled line logs that start a new file each day, hour or minute, and appends text
 * lines to the file for the current period. InitFile must run first for a label; AddToFile returns
 * false for labels it has not seen. A static dictionary under one lock maps each trimmed,
 * lower-cased label to a FileConfig. FileConfig opens its writer on the first write and reopens it
 * when the period ID changes. When an archive folder is set, files from other periods are moved
 * there, both at registration and on rollover.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;

namespace SELVARA.Console
{
    public class LineRecordFilesManager
    {
        /// <summary>
        /// Unknown is rejected by InitFile; GetFileID and GetFileIDTemplate treat any type other
        /// than daily or hourly as per-minute.
        /// </summary>
        public enum FileType { DailyFile, HourlyFile, MinuteFile, Unknown };
      
       
        #region "   --- STATIC ---"
        private static object syncRoot = new Object();
        /// <summary>
        /// Keyed by the trimmed, lower-cased label, so "TestFile " and "testfile" share one entry;
        /// guarded by syncRoot.
        /// </summary>
        private static Dictionary<string, FileConfig> files = new Dictionary<string, FileConfig>();

        /// <summary>
        /// Returns false only for a missing working folder, a missing non-empty archive folder, or
        /// type Unknown. If the label is already registered it returns true and keeps the first
        /// configuration. Pass null or "" as archiveFolder to skip archiving.
        /// </summary>
        public static bool InitFile(string label, FileType type, string workingFolder, string archiveFolder)
        {
            string labelKey = label.Trim().ToLower();
            if (!Directory.Exists(workingFolder)) return false;
            if (!string.IsNullOrEmpty(archiveFolder) && !Directory.Exists(archiveFolder)) return false;
            if (type == FileType.Unknown) return false;
            lock (syncRoot)
            {
                if (!files.ContainsKey(labelKey))
                {
                    FileConfig file = new FileConfig(labelKey, type, workingFolder, archiveFolder);
                    if (file.IsValid) file.ArchiveOlderWorkingFiles();
                    files.Add(labelKey, file);
                }
            }
            return true;
        }

        /// <summary>
        /// The lookup uses the global lock, but the write locks only that FileConfig, so different
        /// files can be written at the same time. The result of WriteLine is ignored: true means
        /// the label exists, not that the line was written.
        /// </summary>
        public static bool AddToFile(string fileLabel, string lineRecord)
        {
            string labelKey = fileLabel.Trim().ToLower();
            FileConfig file = null;
            lock (syncRoot)
            {
                if (!files.ContainsKey(labelKey)) return false;
                file = files[labelKey];
            }
            if (file == null) return false;
            lock (file)
            {
                file.WriteLine(lineRecord);
            }
            return true;
        }

        public static void UnitTest()
        {
            LineRecordFilesManager.InitFile("testFile", LineRecordFilesManager.FileType.DailyFile, @".\output", @".\archive");
            LineRecordFilesManager.AddToFile("testFile", "someLineRecord");
            LineRecordFilesManager.AddToFile("testFile", "someOtherLineRecord1\n");
            LineRecordFilesManager.AddToFile("testFile", "someOtherLineRecord2\r");
            LineRecordFilesManager.AddToFile("testFile", "someOtherLineRecord3\r\n");            
        }
        #endregion

        #region "   --- INTERNALS ---"
        /// <summary>
        /// Not thread-safe by itself; AddToFile serialises writes by locking the instance.
        /// </summary>
        private class FileConfig
        {
            public string Label;
            public string WorkingFolder;
            public string ArchiveFolder;            
            public FileType Type;
            /// <summary>
            /// Null until the first open and again after _ArchiveWorkingFile closes it; IsOpen and
            /// _GetWorkingFileWriter rely on that.
            /// </summary>
            StreamWriter Writer;
                
            private string currentID;
            private string currentWorkingFilePath;
            private string lastArchivedFilePath;


            public bool IsValid { get { return Directory.Exists(WorkingFolder); } }
            public bool IsOpen { get { return Writer != null; } }
            
            public FileConfig(string label, FileType type, string workingFolder, string archiveFolder)
            {
                Label = label;
                WorkingFolder = workingFolder;
                ArchiveFolder = archiveFolder;
                Type = type;
                Writer = null;
                currentID = GetFileID();
                // The label's trailing spaces, tabs, underscores and slashes are cut so the ID's
                // own underscore is not doubled. A daily file for "testFile" becomes testfile_day
                // followed by yyyyMMdd and ".log" in the working folder.
                currentWorkingFilePath = Path.Combine(WorkingFolder, Label.Trim().TrimEnd(" \t_/\\".ToCharArray()) + currentID + ".log");
                lastArchivedFilePath = "";
            }
            string GetFileID()
            {
                switch (Type)
                {
                    case FileType.DailyFile: return "_day" + DateTime.Now.ToString("yyyyMMdd");
                    case FileType.HourlyFile: return "_hour" + DateTime.Now.ToString("yyyyMMddHH");                
                    default: return "_min" + DateTime.Now.ToString("yyyyMMddHHmm");
                }
            }
            /// <summary>
            /// Wildcard form of GetFileID, used to find this label's files from any period of the
            /// same type.
            /// </summary>
            string GetFileIDTemplate()
            {
                switch (Type)
                {
                    case FileType.DailyFile: return "_day*";
                    case FileType.HourlyFile: return "_hour*";
                    default: return "_min*";
                }
            }

            /// <summary>
            /// FileMode.Append creates the file or continues it, and FileShare.Read lets other
            /// readers open it while it is being written.
            /// </summary>
            bool _OpenWorkingFile()
            {
                try
                {
                    string newID = GetFileID();
                    // Does nothing if a writer is already open for the current period, so calling
                    // it twice is harmless.
                    if (Writer == null || (newID != currentID))
                    {
                        currentID = newID;
                        currentWorkingFilePath = Path.Combine(WorkingFolder, Label.Trim().TrimEnd(" \t_/\\".ToCharArray()) + currentID + ".log");                        
                        FileStream fStream = File.Open(currentWorkingFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
                        Writer = new StreamWriter(fStream);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "_OpenWorkingFile - ");
                    return false;
                }
            }
            public bool ArchiveOlderWorkingFiles()
            {
                try
                {
                    if (!string.IsNullOrEmpty(ArchiveFolder))
                    {
                        // Runs from InitFile before any write. Per-file errors are logged and the
                        // loop goes on with the next file.
                        string[] allOlderWorkingFiles = Directory.GetFiles(WorkingFolder, Label.Trim().TrimEnd(" \t_/\\".ToCharArray()) + GetFileIDTemplate() + ".log", SearchOption.TopDirectoryOnly);
                        foreach (string oneOldFile in allOlderWorkingFiles)
                        {
                            try
                            {
                                // The current period's file is left in place so new lines are
                                // appended to it.
                                if (oneOldFile != currentWorkingFilePath) _ArchiveWorkingFile(oneOldFile);
                            }
                            catch (Exception ex)
                            {
                                BaseRout.LogException(ex, "ArchiveOlderWorkingFiles : ");
                            }
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "ArchiveOlderWorkingFiles - ");
                    return false;
                }               
            }
            /// <summary>
            /// With no archive folder this only closes and reopens the writer; the old file stays
            /// in the working folder.
            /// </summary>
            bool _ArchiveWorkingFile(string workingFileToArchive)
            {
                try
                {
                    if(Writer != null)
                    {
                        Writer.Close();
                        Writer = null;
                    }
                    if (!string.IsNullOrEmpty(ArchiveFolder))
                    {
                        lastArchivedFilePath = Path.Combine(ArchiveFolder, Path.GetFileName(workingFileToArchive));
                        if (File.Exists(lastArchivedFilePath))
                        {
                            string newName = lastArchivedFilePath;
                            // Chooses the first free name. If app.log and app.log.001 already
                            // exist in the archive, the file is moved as app.log.002.
                            for (int i = 1; i < 1000; i++)
                            {
                                if (!File.Exists(newName)) break;
                                newName = lastArchivedFilePath + ("." + i.ToString("D3"));
                            }
                            lastArchivedFilePath = newName;
                        }
                        File.Move(workingFileToArchive, lastArchivedFilePath);
                    }
                    // The writer was closed above and set to null. _OpenWorkingFile only makes
                    // a new writer when Writer is null or the period ID has changed. During the
                    // archiving done at start-up Writer is null, so this opens the file for the
                    // current period.
                    return _OpenWorkingFile();
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "_OpenWorkingFile - ");
                    return false;
                }
            }

            /// <summary>
            /// The archive step already opens the new period's file, so the following
            /// _OpenWorkingFile finds a writer with a matching ID and returns true.
            /// </summary>
            bool _ChangeWorkingFile()
            {
                try
                {
                    if (!_ArchiveWorkingFile(currentWorkingFilePath)) return false;
                    return _OpenWorkingFile();                    
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "_OpenWorkingFile - ");
                    return false;
                }
            }
            /// <summary>
            /// Rolls over when the period ID computed now differs from the one the writer was
            /// opened with. For example, an hourly file switches on the first write after the hour
            /// changes, not exactly on the hour.
            /// </summary>
            bool _GetWorkingFileWriter()
            {    
                if(Writer == null) _OpenWorkingFile();
                else if(currentID != GetFileID()) _ChangeWorkingFile();
                if (Writer == null) return false;

                return true;
            }

            /// <summary>
            /// Returns false and logs the exception if no writer can be opened or the write fails;
            /// the line is then lost.
            /// </summary>
            public bool WriteLine(string lineRecord)
            {
                try
                {
                    if (!_GetWorkingFileWriter()) return false;
                    // Trailing CR and LF are stripped so WriteLine adds exactly one line break.
                    // Without this, "solmeren\r\n" would leave an empty line. Each line is flushed at
                    // once so that readers, and the file after a crash, hold every line written so
                    // far.
                    Writer.WriteLine(lineRecord.TrimEnd("\n\r".ToCharArray()));
                    Writer.Flush();
                    return true;
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "FileConfig/WriteLine - ");
                    return false;
                }

            }
        }        
        #endregion
    }
}
