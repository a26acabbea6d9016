/*
 * Keeps one slot per log number, created on first use, holding a file writer, its path and three
 * switches. openLog attaches an append-mode file to a slot, logMsg stamps each line and writes it
 * there and, when enabled, to standard error, and closeLog drops the writer. The dictionary lock
 * guards slot creation and each slot's own lock guards its writer and name; the switches are plain
 * fields set without locking.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SELVARA.Console
{
    /// <summary>
    /// Numbered log files: each slot writes time-stamped lines to its file, optionally also to
    /// standard error, flushing each line when quick flush is on; debug lines only when debug
    /// messages are on. A file already open elsewhere cannot be opened (openLog throws).
    /// </summary>
    public static class LogFile
    {
        private class Slot
        {
            public string FileName = "";
            public StreamWriter Writer;
            public bool Debug;
            public bool StandardError;
            public bool QuickFlush;
        }

        private static readonly Dictionary<int, Slot> slots = new Dictionary<int, Slot>();

        /// <summary>
        /// Any number is a valid log: an unknown one gets a fresh slot with no writer, so logging
        /// to it before openLog writes nothing to a file.
        /// </summary>
        private static Slot Get(int log)
        {
            lock (slots)
            {
                if (!slots.TryGetValue(log, out Slot slot))
                    slots[log] = slot = new Slot();
                return slot;
            }
        }

        public static void openLog(int log, string fileName)
        {
            Slot slot = Get(log);
            fileName = BaseRout.fix_linux_filename(fileName);
            // The stream is opened before the slot lock, so a failure to open throws and leaves
            // the current writer in place; FileShare.Read lets others read the file but not write
            // to it.
            var stream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Read);
            lock (slot)
            {
                if (slot.Writer != null)
                    slot.Writer.Dispose();
                slot.Writer = new StreamWriter(stream);
                slot.FileName = fileName;
            }
        }

        public static string getLogFileName(int log)
        {
            return Get(log).FileName;
        }

        public static void enableDebugMsgs(int log, bool on)
        {
            Get(log).Debug = on;
        }

        public static void enableStandardError(int log, bool on)
        {
            Get(log).StandardError = on;
        }

        public static void enableQuickFlush(int log, bool on)
        {
            Get(log).QuickFlush = on;
        }

        public static void logMsg(int log, string message)
        {
            Slot slot = Get(log);
            // A message "started" becomes the local time to the millisecond, a space, then
            // "started".
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            lock (slot)
            {
                if (slot.Writer != null)
                {
                    slot.Writer.WriteLine(line);
                    if (slot.QuickFlush)
                        slot.Writer.Flush();
                }
            }
            // Standard error still gets the line when no file is open for this slot.
            if (slot.StandardError)
                System.Console.Error.WriteLine(line);
        }

        public static void debugMsg(int log, string message)
        {
            if (Get(log).Debug)
                logMsg(log, message);
        }

        public static void logStackTrace(int log, Exception exception)
        {
            logMsg(log, exception.ToString());
        }

        /// <summary>
        /// Only the writer and name are reset; the slot and its switches stay, so they carry over
        /// to a later openLog.
        /// </summary>
        public static void closeLog(int log)
        {
            Slot slot = Get(log);
            lock (slot)
            {
                if (slot.Writer != null)
                    slot.Writer.Dispose();
                slot.Writer = null;
                slot.FileName = "";
            }
        }
    }
}
