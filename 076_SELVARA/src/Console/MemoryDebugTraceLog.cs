/*
 * Keeps, per host application name, an in-memory trace of the most recent records plus the latest
 * record seen for each key, and writes both to a dump file on demand. InitializeInstance registers
 * an instance in a static dictionary and starts its polling thread. AddTrace looks the instance up
 * by name and does nothing if none was registered, so initialization must come first. The polling
 * thread dumps whenever the marker file's write time is newer than the last one handled. A lock on
 * recordQueue guards the queue, the per-key dictionary, maxRecords updates and the dump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SELVARA.Console
{
    public class MemoryDebugTraceLog
    {
        /// <summary>
        /// Ensures each instance starts at most one polling thread.
        /// </summary>
        private bool isWaitingForCmdThreadStarted =false;
        /// <summary>
        /// Cap on recordQueue; addTrace drops the oldest record once the count exceeds it.
        /// </summary>
        private int maxRecords = 10000;
        /// <summary>
        /// Write time of the last marker that triggered a dump. It starts at MinValue, so the first
        /// marker found triggers one.
        /// </summary>
        private DateTime markerFilenameDumpFileTime = DateTime.MinValue;
        /// <summary>
        /// Subfolder for the dump file only. The marker file name carries no folder, so it is
        /// resolved against the current directory.
        /// </summary>
        private string logsSubFolder = "logs";
        private string markerFilenameDump;
        private string filenameDump;
        private string hostApplicationName;
       
        private Queue<Record> recordQueue = new Queue<Record>();
        /// <summary>
        /// Latest record per key, kept even after that record has left recordQueue, so rarely hit
        /// keys still appear in a dump.
        /// </summary>
        private Dictionary<string, Record> dicLatestOccurences = new Dictionary<string, Record>();

        #region class Record
        public class Record
        {
            public DateTime LogTime;
            public string Key;
            public string LogMessage;
            public string ThreadInfo;

            public Record(DateTime logTime, string key, string threadInfo, string logMessage)
            {
                this.LogTime = logTime;
                this.Key = key;
                this.ThreadInfo = threadInfo;
                this.LogMessage = logMessage;   
            }

            /// <summary>
            /// Formats as time, thread info, key and message separated by " - ", with a null
            /// message written as empty.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} - {1} - {2} - {3}",
                    this.LogTime,
                    this.ThreadInfo,
                    this.Key,
                    this.LogMessage == null ? string.Empty : this.LogMessage);    
            }
        }

        #endregion
    
        #region properties

        public int MaxRecords
        {
            get
            {
                return maxRecords;
            }
            set
            {
                maxRecords = value;
            }
        }

        /// <summary>
        /// With host "App" and the default folder this gives marker "App.MemoryDebugTrace.Dump.Mkr"
        /// and dump "logs" combined with "App.MemoryDebugTrace.Dump". An empty folder leaves the
        /// dump in the current directory.
        /// </summary>
        private void setFilenames()
        {
            markerFilenameDump = string.Format("{0}.MemoryDebugTrace.Dump.Mkr", this.hostApplicationName);
            string filenameDumpTemp = string.Format("{0}.MemoryDebugTrace.Dump", this.hostApplicationName);
            this.filenameDump = (string.IsNullOrEmpty(this.logsSubFolder) ? filenameDumpTemp : Path.Combine(this.logsSubFolder, filenameDumpTemp));
        }

        
        //This property should be set once before InitializeInstance() is called
        public string LogsSubFolder
        {
            get
            {
                return logsSubFolder;
            }
            set
            {
                logsSubFolder = value;
                setFilenames();
            }
        }
       
        //This property should be set once before InitializeInstance() is called
        public string HostApplicationName
        {
            get
            {
                return hostApplicationName;
            }
            set
            {
                hostApplicationName = value;
                setFilenames();
            }
        }

        #endregion


        /// <summary>
        /// Constructors are private, so instances come only from inside the class. Setting
        /// HostApplicationName through the property also computes both file names.
        /// </summary>
        private MemoryDebugTraceLog()
        {
            this.HostApplicationName = "MemoryDebugTrace";
        }

        private MemoryDebugTraceLog(string hostApplicationName, int maxRecords)
        {
            this.HostApplicationName = hostApplicationName;
            this.MaxRecords = maxRecords;
        }

        /// <summary>
        /// Runs under the queue lock, so the queue and dictionary stay consistent with a concurrent
        /// dump. Thread info is "Name(Id)", and an unnamed thread gives e.g. "(7)".
        /// </summary>
        private void addTrace(string key, string logMessage)
        { 
            lock(this.recordQueue)
            {
                string threadInfo = string.Format("{0}({1})",
                    Thread.CurrentThread.Name,
                    Thread.CurrentThread.ManagedThreadId);
                Record record = new Record(DateTime.Now, key, threadInfo, logMessage);
                this.recordQueue.Enqueue(record);
                // Only one record is removed per call, so after MaxRecords is lowered the queue
                // does not shrink. With 5 records and MaxRecords set to 3, the next add still
                // leaves 5.
                if (this.recordQueue.Count > this.MaxRecords)
                    this.recordQueue.Dequeue();

                //Update the latest occurences
                if (this.dicLatestOccurences.ContainsKey(record.Key))
                    this.dicLatestOccurences[record.Key] = record;
                else
                    this.dicLatestOccurences.Add(record.Key, record);
            }
        }

        /// <summary>
        /// Deletes any marker left from before start-up so it cannot trigger an immediate dump,
        /// then starts the polling thread once.
        /// </summary>
        private void startWaitingForCommand()
        { 
            if (!this.isWaitingForCmdThreadStarted)
            {
                //Delete the marker file for dumping if present
                if(File.Exists(this.markerFilenameDump))
                    File.Delete(this.markerFilenameDump);

                BaseRout.LaunchNewThread("MemoryDebugTraceWaitingForCmdThread", new ThreadStart(waitingForCmd));
                this.isWaitingForCmdThreadStarted = true;
            }
        }

        /// <summary>
        /// Polls forever. Any exception from the file checks or the dump is logged and the loop
        /// goes on, and BaseRout.ProcessMessageAndSleep(10000) runs after every pass, failed or
        /// not.
        /// </summary>
        private void waitingForCmd()
        {
            while (true)
            {
                try
                {
                    //Dump the queue into the file on marker has changed.
                    if (File.Exists(markerFilenameDump))
                    {
                        DateTime lastWriteTime = File.GetLastWriteTime(markerFilenameDump);
                        if (lastWriteTime > markerFilenameDumpFileTime)
                        {
                            // The stored time is updated before dumping, so a dump that fails is
                            // not retried until the marker is written again.
                            markerFilenameDumpFileTime = lastWriteTime;
                            dumpToFile(string.Format("Marker File({0}), Content({1})",
                                markerFilenameDump,
                                File.ReadAllText(markerFilenameDump)
                                ));
                        }
                    }
                }
                catch (Exception e)
                {
                    BaseRout.LogException(e, "An error occured in MemoryDebugTraceLog.waitingForCmd()");
                }
                finally
                {
                    BaseRout.ProcessMessageAndSleep(10000);
                }
            }
        }

        /// <summary>
        /// Moves any previous dump aside with its own last-write time appended in yyMMddHHmmssfff
        /// format, replacing a file of that name if one exists, then writes a fresh file. The whole
        /// dump runs under the queue lock, so AddTrace callers wait until it finishes.
        /// </summary>
        private void dumpToFile(string eventInfo)
        {
            lock(this.recordQueue)
            {
                //Rename the existing dump file
                if (File.Exists(this.filenameDump))
                {
                    DateTime dumpFileTime = File.GetLastWriteTime(this.filenameDump);
                    string fileNewName = String.Format("{0}.{1:yyMMddHHmmssfff}",
                        this.filenameDump, dumpFileTime);
                    if (File.Exists(fileNewName))
                        File.Delete(fileNewName);
                    File.Move(this.filenameDump, fileNewName);
                }

                //Open a new file
                StreamWriter sw = new StreamWriter(this.filenameDump);
                sw.WriteLine("***********************************************************************************************************");
                sw.WriteLine(String.Format("* MemoryDebugTraceLog Dump, HostApplicationName:{0}, Dump Time:{1:yyyy/MM/dd HH:mm:ss.fff}", this.hostApplicationName, DateTime.Now));
                sw.WriteLine(String.Format("* Trigger Event Info:{0}", eventInfo));
                sw.WriteLine("***********************************************************************************************************");
                
                //Dump recordQueue
                sw.WriteLine("\r\n***********************************************************************************************************");
                sw.WriteLine(String.Format("* Last {0} lines of trace",this.MaxRecords));
                sw.WriteLine("***********************************************************************************************************");
                // Queue records are written oldest first.
                foreach (Record record in this.recordQueue)
                {
                    sw.WriteLine(record.ToString());
                }

                //Dump dicLatestOccurences
                sw.WriteLine("\r\n***********************************************************************************************************");
                sw.WriteLine("* Key spots last hit");
                sw.WriteLine("***********************************************************************************************************");
                // Groups the per-key records by LogTime so they print in time order. Records with
                // the same timestamp share one list and keep dictionary order.
                SortedList<DateTime, List<Record>> outputRecord = new SortedList<DateTime, List<Record>>();
                foreach (var pair in this.dicLatestOccurences)
                {
                    if (!outputRecord.ContainsKey(pair.Value.LogTime))
                        outputRecord.Add(pair.Value.LogTime, new List<Record>());
                    outputRecord[pair.Value.LogTime].Add(pair.Value);
                }

                foreach (List<Record> recordList in outputRecord.Values)
                {
                    foreach (Record record in recordList)
                        sw.WriteLine(record.ToString());
                }
                sw.Close();
            }
        }

        #region static methods    
        /// <summary>
        /// Registry of instances by host name; its own lock guards lookups and additions.
        /// </summary>
        private static Dictionary<string, MemoryDebugTraceLog> dicInstances = new Dictionary<string, MemoryDebugTraceLog>();
        public static bool IsInstanceInitialized(string hostApplicationName)
        {
            bool ret = false;
            lock (dicInstances)
            {
                ret= dicInstances.ContainsKey(hostApplicationName);
            }
            return ret;
        }

        /// <summary>
        /// Creates and starts an instance the first time a name is used. A later call with the same
        /// name only updates maxRecords, under the queue lock so the change does not race with
        /// addTrace.
        /// </summary>
        public static void InitializeInstance(string hostApplicationName, int maxRecords)
        {
            MemoryDebugTraceLog instanceToUser = null;
            bool newInstanceCreated = false;

            lock (dicInstances)
            {
                if (!dicInstances.ContainsKey(hostApplicationName))
                {
                    instanceToUser = new MemoryDebugTraceLog(hostApplicationName, maxRecords);
                    dicInstances.Add(hostApplicationName, instanceToUser);
                  
                    //Thread will be started when the 1st instance is created.
                    instanceToUser.startWaitingForCommand();
                    newInstanceCreated = true;
                }
                else
                    instanceToUser = dicInstances[hostApplicationName];
            }

            if (!newInstanceCreated)
            {
                lock (instanceToUser.recordQueue)
                {
                    instanceToUser.maxRecords = maxRecords;
                }
            }
        }
        
        /// <summary>
        /// Looks the instance up under the registry lock but traces outside it, so tracing does not
        /// hold up other lookups. An unknown name is ignored.
        /// </summary>
        public static void AddTrace(string hostApplicationName, string key)
        {
            MemoryDebugTraceLog instance = null;
            lock (dicInstances)
            {
                dicInstances.TryGetValue(hostApplicationName, out instance);
            }
            if (instance != null)
                instance.addTrace(key, null);
        }

        public static void AddTrace(string hostApplicationName, string key, string logMessage)
        {
            MemoryDebugTraceLog instance = null;
            lock (dicInstances)
            {
                dicInstances.TryGetValue(hostApplicationName, out instance);
            }
            if (instance != null)
                instance.addTrace(key, logMessage);
        }

        /// <summary>
        /// Writes the current time and eventInfo into a file in the current directory, named from
        /// the host name plus ".MemoryDebugTrace.Dump.mkr"; File.WriteAllText replaces any earlier
        /// content.
        /// </summary>
        public static void SetMarker(string hostApplicationName, string eventInfo)
        {
            File.WriteAllText(string.Format("{0}.MemoryDebugTrace.Dump.mkr", hostApplicationName),
                string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} - {1}",
                DateTime.Now, eventInfo));
        }
        
        #endregion
    }
}
