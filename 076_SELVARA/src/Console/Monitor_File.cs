/*
 * Reports which of a set of files have been created, changed or deleted since they were last seen,
 * checking at most once per interval. Each call to the array overload puts a FileSystemWatcher on
 * each file's directory and runs the per-file check on every file. The first pass only records
 * baseline write times. Any watcher event moves the shared lastCheck timestamp back, so the next
 * call about two seconds later runs a full pass instead of waiting out the interval.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SELVARA.Console
{
    public class Monitor_File
    {
        /// <summary>
        /// Last write time seen for each file name, used as the baseline for spotting changes.
        /// </summary>
        Dictionary<string, DateTime> fInfo = new Dictionary<string, DateTime>();
        /// <summary>
        /// Watchers keyed by upper-cased directory path, so each directory is watched at most once.
        /// </summary>
        Dictionary<string, FileSystemWatcher> f_watchInfo = new Dictionary<string, FileSystemWatcher>();
        DateTime lastCheck = DateTime.MinValue;
        /// <summary>
        /// Seconds between full passes when no watcher event has fired.
        /// </summary>
        int Interval_Between_Checks = 300;
        bool isFirst = true;
        public string[] CheckIfNewConfigReady(string[] files_to_monitor)
        {
            // Calls made within the interval return null without touching the disk.
            if (DateTime.Now > lastCheck.AddSeconds(Interval_Between_Checks))
            {
                lastCheck = DateTime.Now;

                string nList = "";
                foreach (string f in files_to_monitor)
                {
                    // A bare file name gives an empty directory, which is mapped to the current
                    // directory.
                    string dir = Path.GetDirectoryName(f).ToUpper();
                    if (dir == "") dir = ".\\";

                    if (!f_watchInfo.ContainsKey(dir))
                        watch_directory(dir);
                    if (CheckIfNewConfigReady(f))
                        nList = nList + f + ",";
                }
                // The first pass only seeds fInfo, so files that already exist are not reported as
                // new.
                if (isFirst)
                {
                    isFirst = false;
                    return null;
                }
                else if (nList != "")
                {
                    return nList.Trim(',').Split(',');
                }
                else
                    return null;
            }
            else
                return null;
        }
        private void watch_directory(string which_dir)
        {
            if (which_dir != "")
            {
                // A missing directory is not recorded, so it is tried again on the next pass.
                if (!Directory.Exists(which_dir)) return;
                FileSystemWatcher cFWatcher = new FileSystemWatcher(which_dir);
                f_watchInfo[which_dir] = cFWatcher;
                try
                {
                    cFWatcher.Created += new FileSystemEventHandler(myWatcher_Created);
                    cFWatcher.Deleted += new FileSystemEventHandler(myWatcher_Created);
                    cFWatcher.Changed += new System.IO.FileSystemEventHandler(myWatcher_Created);
                    cFWatcher.Renamed += new RenamedEventHandler(myWatcher_Renamed);
                    cFWatcher.EnableRaisingEvents = true;
                }
                catch (Exception e)
                {
                    BaseRout.LogException(e, string.Format("Error : watch_directory failed: {0}", e.Message));
                }
            }
        }
        void myWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // Sets lastCheck to now minus 298 seconds, so the interval test passes once two more
            // seconds have gone by. This lets a burst of events settle before the pass.
            lastCheck = DateTime.Now.AddSeconds(-Interval_Between_Checks + 2);
        }

        void myWatcher_Created(object sender, FileSystemEventArgs e)
        {
            myWatcher_Renamed(null, null);
        }

        public bool CheckIfNewConfigReady(string Fname)
        {
            if (fInfo.ContainsKey(Fname))
            {
                if (BaseRout.FileExists(Fname))
                {
                    if (new FileInfo(Fname).LastWriteTime == fInfo[Fname])
                    {
                        return false;
                    }
                    else
                    {
                        try
                        {
                            // An exclusive open fails while another process still holds the file.
                            // The change then stays unrecorded and is tried again on a later pass.
                            FileStream f = File.Open(Fname, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                            f.Close();
                            fInfo[Fname] = new FileInfo(Fname).LastWriteTime;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // A file that is known but now missing counts as a change and loses its
                    // baseline.
                    fInfo.Remove(Fname);
                    return true;
                }
            }
            else
            {
                if (BaseRout.FileExists(Fname))
                    fInfo[Fname] = new FileInfo(Fname).LastWriteTime;
                // A file that was not known before is reported when it exists, and its write time
                // becomes the baseline.
                return BaseRout.FileExists(Fname);
            }
        }
    }
}
