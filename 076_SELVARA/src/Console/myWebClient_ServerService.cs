/*
 * Runs an HTTP server that hands each request to one subscribed handler. DoListener creates a
 * listener per host and port index, each on its own thread that blocks for contexts and puts them
 * on the shared queue prcQ. It also starts 200 worker threads that take contexts off the queue and
 * run prcQ_OnNewDataToProcessDataHandler. That method reads the body, calls
 * on_process_data_transaction_handler, normalizes the status code, writes the reply and closes the
 * response; with no handler subscribed, each request gets an empty 404. DoWatchdog, when run,
 * turns on tracking of busy workers and replaces any that stay busy past a configured timeout.
 */
using System;
using System.Collections.Generic;
using System.Net;
using SELVARA.Collection;
using System.Threading;
using System.Xml.Xsl;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;


namespace SELVARA.Console
{
    public class myWebClient_ServerService : TryCatchSafe_Class
    {
        #region Private Members

        /// <summary>
        /// Set by DoWatchdog; workers record themselves in workerThreads only while it is true.
        /// </summary>
        private bool doWorkerWatchdog = false;

        /// <summary>
        /// One busy worker: its thread and the time it began its current request, which the
        /// watchdog compares against the timeout.
        /// </summary>
        private struct WorkerThread{
            public System.Threading.Thread thread;
            public DateTime startTime;
        }

        /// <summary>
        /// Busy workers keyed by thread name; created by DoWatchdog and locked on itself by both
        /// the workers and the watchdog.
        /// </summary>
        private Dictionary<string, WorkerThread> workerThreads = null;

        #endregion


        /// <summary>
        /// The handler receives the request, its body (null when empty), the response to set status
        /// or headers on, a text prefix to fill through retHtml, and the client address. The bytes
        /// it returns are written after that prefix.
        /// </summary>
        public delegate byte[] process_data_transaction_handler(VPSHttpListenerReq XML_Req, byte[] request_data, VPSHttpListenerResp httm_resp, ref string retHtml, string IPAddress);
        public event process_data_transaction_handler on_process_data_transaction_handler;
        /// <summary>
        /// Hand-off queue between listener threads, which add contexts, and worker threads, which
        /// remove them.
        /// </summary>
        public BaseQueueWithEvent<VPSHttpListenerContext> prcQ = new BaseQueueWithEvent<VPSHttpListenerContext>();

        /// <summary>
        /// Appended to each application name for https prefixes, so application "app" is served at
        /// /app/ over http and /app_ssl/ over https.
        /// </summary>
        public string ssl_extension = "_ssl";

        /// <summary>
        /// Application names come as a comma-separated list in which "*" means the site root. Ports
        /// and sslPorts are paired by index, and a listener is built for each index up to the
        /// longer list. For Ports {80, 81} and sslPorts {443}, the first listener serves 80 and 443
        /// and the second only 81. This repeats for every host entry, then 200 worker threads are
        /// started to drain the queue.
        /// </summary>
        public void DoListener(string application_name_org, int[] Ports, int[] sslPorts)
        {
            string IP_PORTS_ALLOWED = "*";

            // On Linux the wildcard host is replaced by loopback, the host name and every address
            // of the host, and one set of listeners is made per entry.
            if (BaseRout.whichOS == BaseRout.PlatformOS.Linux)
            {
                string host_name = System.Net.Dns.GetHostName();
                IP_PORTS_ALLOWED = "127.0.0.1" + "," + host_name + ",";

                foreach (IPAddress ipAddress in System.Net.Dns.GetHostEntry(host_name).AddressList)
                {
                    IP_PORTS_ALLOWED += ipAddress.ToString() + ",";
                }
                // Trimming the trailing comma keeps Split from yielding an empty host entry.
                IP_PORTS_ALLOWED = IP_PORTS_ALLOWED.TrimEnd(',');
            }

            string[] applName_split = application_name_org.Split(',');
            foreach (string IP_PORTS in IP_PORTS_ALLOWED.Split(','))
            {
                // count across max of port list, sslPort or normal port
                int max_count_portlist = Math.Max(Ports.Length, sslPorts.Length);

                for (int count_ports = 0; count_ports < max_count_portlist; count_ports++)
                {
                    // normal port http
                    VPSHttpListener httpListener = VPSHttpListener.Create();
                    string Ports_Prefixes = "";

                    if (count_ports < Ports.Length)
                    {
                        Ports_Prefixes += (Ports[count_ports].ToString() + " ");

                        foreach (string application_name in applName_split)
                        {
                            if (application_name == "*")
                                httpListener.Prefixes.Add("http://" + IP_PORTS + ":" + Ports[count_ports].ToString() + "/");
                            else
                                httpListener.Prefixes.Add(
                                    "http://" + IP_PORTS + ":" + Ports[count_ports].ToString() + "/" + application_name + "/");
                        }
                    }

                    // ssl part https
                    if (count_ports < sslPorts.Length)
                    {
                        Ports_Prefixes += (sslPorts[count_ports].ToString() + " ");

                        foreach (string application_name in applName_split)
                        {
                            if (application_name == "*")
                                httpListener.Prefixes.Add("https://" + IP_PORTS + ":" + sslPorts[count_ports].ToString() + "/");
                            else
                            {
                                httpListener.Prefixes.Add(
                                    "https://" + IP_PORTS + ":" + sslPorts[count_ports].ToString() +
                                    "/" + application_name + ssl_extension + "/");
                            }
                        } //for each application_name
                    }//if for ssl port

                    // Thread names carry only the port index, so listeners for different hosts
                    // share the same name.
                    BaseRout.LaunchNewThread("process_httpListener_data" + count_ports.ToString(), new ParameterizedThreadStart(process_data_listener), new object[2] { Ports_Prefixes, httpListener });
                }//for each httpport, sslport with same count_port
            }

            // launch 200 worker threads.
            Thread th = null;

            ThreadStart ts = new ThreadStart(process_httpListener);
            for (int i = 0; i < 200; i++)
            {
                // 262144 bytes is a 256 KB stack; background threads do not keep the process alive
                // on their own.
                th = new Thread(ts, 262144);
                th.IsBackground = true;
                th.Priority = ThreadPriority.Normal;
                th.Name = string.Format("process_httpListener{0}", i.ToString());
                th.Start();
            }
        }

         /// <summary>
         /// Keeps the service body alive by sleeping in 10-second steps forever, while the real
         /// work runs on the listener and worker threads.
         /// </summary>
         public override bool process_data()
        {
            while (true)
            {
                BaseRout.ProcessMessageAndSleep(10000);
            }
        }

        /// <summary>
        /// Listener thread body: expects an object array holding the port text and the listener. A
        /// failed Start is logged and the loop still runs. Each context is only queued here, so the
        /// thread returns to waiting at once.
        /// </summary>
        public void process_data_listener(object bObj)
        {
            object[] bObjLst = bObj as object[];
            string Ports = (string)bObjLst[0];
            VPSHttpListener httpListener = (VPSHttpListener)bObjLst[1];
            AsyncCallback cBack = new AsyncCallback(AsynchronousListenerCallback);
            httpListener.IgnoreWriteExceptions = true;
            try
            {
                httpListener.Start();
            }
            catch (Exception X)
            {
                BaseRout.LogException(X, "Failed to start listener on Ports " + Ports);
            }

            while (true)
            {
                try
                {
                    MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Listener"), string.Format("Waiting for context"));
                    VPSHttpListenerContext context = httpListener.GetContext();
                    if (context != null)
                    {
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Listener"), string.Format("Received context (queueing up for worker threads)."));
                        prcQ.EnQueue(context);
                    }
                }
                catch (Exception ex)
                {
                    MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Listener"), string.Format("Received exception during get context (exc.Message = {0})", ex.Message));
                    // A short pause so a listener that keeps failing does not spin the CPU.
                    BaseRout.ProcessMessageAndSleep(100);
                }
            }
        }

        public void AsynchronousListenerCallback(IAsyncResult result)
        {
        }

        /// <summary>
        /// For asynchronous accepts, AsyncState must be the listener. ObjectDisposedException means
        /// the listener was closed, and the callback simply returns; other exceptions are not
        /// caught here.
        /// </summary>
        public void local_AsynchronousListenerCallback(IAsyncResult result)
        {
            VPSHttpListener ls = (VPSHttpListener)result.AsyncState;
            VPSHttpListenerContext cl = null;
            try
            {
                cl = ls.EndGetContext(result);
                prcQ.EnQueue(cl);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
        }

        /// <summary>
        /// Worker loop: when the queue is empty it waits up to one second for its signal and checks
        /// again, so a missed signal costs at most that second. Any exception is logged and the
        /// worker keeps running.
        /// </summary>
        private void process_httpListener()
        {
            while (true) 
            {
                try
                {
                    if (prcQ.Count <= 0)
                    {
                        prcQ.WaitEvent(1000);
                        continue;
                    }
                    VPSHttpListenerContext context = prcQ.DeQueue();
                    // A null context is skipped without calling the handler.
                    if (context != null)
                    {
                        prcQ_OnNewDataToProcessDataHandler(null, context);
                    }
                }
                catch (Exception X)
                {
                    BaseRout.LogException(X, string.Format("Error : process http failed: {0}", X.Message));
                }
            }// end while
        }

        /// <summary>
        /// Returns null for an empty body; a length of -1, as for a chunked request, is read until
        /// the stream ends.
        /// </summary>
        public byte[] GetRequestData(VPSHttpListenerReq request)
        {
            if (request.ContentLength64 == 0)
                return null;
            else
                return myWebClient.GetStructuredStream(request.ContentLength64, request.InputStream);
        }

        #region AutoRelaunch Threads
        /// <summary>
        /// this routine checks all worker threads for ones busy longer than the timeout.
        /// such a thread is aborted and a replacement thread is started.
        /// </summary>
        public void DoWatchdog()
        {
            // setup thread management...
            doWorkerWatchdog = true;
            // This method loops forever, so it takes over whatever thread calls it.
            workerThreads = new Dictionary<string, WorkerThread>();

            // The timeout is in seconds from the ini setting, 500 by default; values of 60 or less
            // only produce a warning and are still used.
            int checkThreadIntervalInSeconds = RTSIniManagement.atoi(ConfigFile.AJBINI, "WebSrv_WorkerWatchdog_TimeoutSeconds", 500);
            string watchMsg = string.Empty;
            if (checkThreadIntervalInSeconds > 60)
                watchMsg = string.Format("Worker Watchdog Timeout: {0} seconds", checkThreadIntervalInSeconds.ToString()); 
            else
                watchMsg = string.Format("Warning: Worker Watchdog Timeout should not be less than 60 seconds. Current value = {0}", checkThreadIntervalInSeconds.ToString()); 
            
            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,"websrv.watchdog", watchMsg);

            List<WorkerThread> zombieThreadName = new List<WorkerThread>();
            ThreadStart ts = new ThreadStart(process_httpListener);
            Thread th = null;
            
            while (true)
            {
                try
                {
                    zombieThreadName.Clear();

                    // Overdue workers are collected under the lock and handled after it is
                    // released, so aborting threads does not hold up workers trying to register.
                    // With a 500-second timeout, a worker that began a request at time t is
                    // overdue once the clock passes t + 500 s.
                    lock (workerThreads)
                    {
                        foreach (WorkerThread worker in workerThreads.Values)
                        {
                            DateTime now = System.DateTime.Now;
                            DateTime then = worker.startTime;
                            if (now.CompareTo(then.AddSeconds(checkThreadIntervalInSeconds)) > 0)
                            {
                                zombieThreadName.Add(worker);
                            }
                        }
                    }

                    foreach (WorkerThread zombie in zombieThreadName)
                    {
                        // The aborted worker's handler catches ThreadAbortException, logs it and
                        // drops its entry in its finally block. The replacement keeps the same
                        // name, so the pool keeps its size and the name can be tracked again.
                        zombie.thread.Abort();
                        th = new Thread(ts, 262144);
                        th.IsBackground = true;
                        th.Name = zombie.thread.Name;
                        th.Start();
                    }
                }
                catch (System.NullReferenceException) { /* ignore */ }
                catch (Exception ex)
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "websrv.watchdog", string.Format("Encountered exception : {0}", ex.Message));
                }
                finally
                {
                    // Checks run every 30 seconds, so a worker can run up to 30 seconds past the
                    // timeout before it is replaced.
                    BaseRout.ProcessMessageAndSleep(30000);
                }
            }// end while

        }// end sub
        #endregion


        /// <summary>
        /// Serves one context on a worker thread. It registers the worker for the watchdog, runs
        /// the handler, writes the reply and closes the response, and always removes the
        /// registration at the end. A handler exception turns into a 404.
        /// </summary>
        private void prcQ_OnNewDataToProcessDataHandler(object UserObject, VPSHttpListenerContext context)
        {
            VPSHttpListenerReq request = null;
            VPSHttpListenerResp response = null;
            byte[] repdata = null;
            string respString = "";

            try
            {

                if (doWorkerWatchdog)
                {
                    WorkerThread worker = new WorkerThread();

                    worker.thread = Thread.CurrentThread;
                    worker.startTime = DateTime.Now;

                    try
                    {
                        lock (workerThreads)
                        {
                            // Add throws when the name is already present; the exception is
                            // swallowed, leaving the earlier entry in place.
                            workerThreads.Add(Thread.CurrentThread.Name, worker);
                        }
                    }
                    catch (Exception) { /* ignore */ }
                }

                request = context.Request;
                response = context.Response;

                process_data_transaction_handler _on_process_data_transaction_handler = null;
                // Workaround: http://support.microsoft.com/kb/821630
                // This is smaller than the window where it could be NULL'ed by a Dispose call.
                _on_process_data_transaction_handler = on_process_data_transaction_handler;

                if (_on_process_data_transaction_handler != null)
                {
                    try
                    {
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Beginning Processing Data..."));
                        byte[] reqdata = GetRequestData(request);
                        repdata = _on_process_data_transaction_handler(request, reqdata, response, ref respString, request.RemoteEndPoint.Address.ToString());
                    }
                    catch (Exception X)
                    {
                        response.StatusCode = 404;
                        BaseRout.LogException(X, "WebService Data Handler:");
                    }

                    // Only 404, 401, 200 and 304 pass through; any other code, such as a 500 set
                    // by the handler, is sent as 200.
                    if (response.StatusCode != 404
                        && response.StatusCode != 401
                        && response.StatusCode != 200
                        && response.StatusCode != 304)
                        response.StatusCode = 200;
                    // The Date header uses local time in long date and long time form.
                    response.AppendHeader("Date", System.DateTime.Now.ToLongDateString()
                        + " " + System.DateTime.Now.ToLongTimeString());
                    response.AppendHeader("X-Powered-By", "ASP.NET");
                    response.AppendHeader("Server", "Microsoft-IIS/7.5");
                    MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("(Finished) Now Writing Data..."));
                    // respString is written first, then repdata, with the prefix encoding chosen
                    // from the content type the handler set.
                    myWebClient.WriteStructuredStream(response, repdata, respString);
                }
                else
                {
                    response.ContentType = "text/html";
                    response.StatusCode = 404;
                    response.StatusDescription = "HTTP/1.1 404 Not found !";
                    response.ContentLength64 = 0;
                    response.AppendHeader("Date", System.DateTime.Now.ToLongDateString()
                        + " " + System.DateTime.Now.ToLongTimeString());
                    response.AppendHeader("X-Powered-By", "ASP.NET");
                    response.AppendHeader("Server", "Microsoft-IIS/7.5");

                    myWebClient.WriteStructuredStream(response, null, null);
                }
                // The output stream is closed before the response; an InvalidOperationException
                // from it is logged so that response.Close still runs.
                if (response != null)
                {
                    if (response.OutputStream != null)
                    {
                        try
                        {
                            response.OutputStream.Close();
                        }
                        catch (InvalidOperationException X)
                        {
                            BaseRout.LogException(X, "WebService Data Handler:");
                        }
                    }
                    response.Close();
                }
            }
            catch (System.Threading.ThreadAbortException X)
            {
                // Reached when the watchdog aborts this thread; the stack trace is also appended
                // to a marker file, and the abort ends the thread once this block finishes.
                MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Thread Aborted!"));
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "websrv.watchdog", string.Format("Thread Killed: {0}\r\nStack Trace:{1}", Thread.CurrentThread.Name, X.StackTrace), false);
                BaseRout.FileAppendText("WebSrv.MemoryDebugTrace.Dump.mkr", Environment.NewLine + Thread.CurrentThread.Name + X.StackTrace);
            }
            catch (Exception X)
            {
                BaseRout.LogException(X, "WebService Data Handler:");
            }
            finally
            {
                // Runs even on abort, so a finished or killed worker no longer appears busy to the
                // watchdog.
                if (doWorkerWatchdog)
                {
                    lock (workerThreads)
                    {
                        if (workerThreads.ContainsKey(Thread.CurrentThread.Name))
                        {
                            workerThreads.Remove(Thread.CurrentThread.Name);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Nothing is set up here; DoListener starts the server and DoWatchdog enables thread
        /// tracking.
        /// </summary>
        public myWebClient_ServerService()
        {

        }

    }
}
