/*
 * Provides static HTTP helpers for both sides of a request. One is a client that POSTs a byte body
 * over http or https and reads the whole reply. Others are stream writers that emit an optional
 * text prefix followed by a byte payload, and a reader that gathers a body of known or unknown
 * length. SendTrans turns strings into bytes and calls SendReceiveData, which builds the request,
 * writes the body through WriteStructuredStream and reads the reply through GetStructuredStream.
 * The proxy, the credential flag and the one-time certificate policy are static and shared by
 * every call in the process, so changing them affects all later requests.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace SELVARA.Console
{
    public class myWebClient
    {
        /// <summary>
        /// When true, each outgoing request carries the process's default credentials.
        /// </summary>
        public static bool GetDefCredential = false;
        public static bool UseDefaultProxy = false;

        /// <summary>
        /// Filled on the first SendReceiveData call from the system default proxy and reused
        /// afterwards; it stays null when that proxy has no address, so the lookup repeats on each
        /// call until one is found.
        /// </summary>
        public static System.Net.WebProxy prxy = null;

        /// <summary>
        /// Set once MyPolicy has been installed, so the process-wide certificate policy is replaced
        /// only on the first https call.
        /// </summary>
        public static bool DidDefaultPolicy = false;

        public static System.Security.Cryptography.X509Certificates.X509Certificate main_cert;
        /// <summary>
        /// Looks for a valid certificate whose subject name contains "anyrts", first in the local
        /// machine personal store, then in the local machine root store, and keeps the first match
        /// in main_cert. It returns at once when main_cert is already set, and leaves it null when
        /// neither store has a match, so a later call searches again.
        /// </summary>
        public static void SetupSsl()
        {
            if (main_cert != null) return;

            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            X509CertificateCollection certCol = store.Certificates.Find(X509FindType.FindBySubjectName,"anyrts",true);

            if (certCol.Count == 0)
            {
                store = new X509Store(StoreName.AuthRoot, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                certCol = store.Certificates.Find(X509FindType.FindBySubjectName, "anyrts", true);
                if (certCol.Count == 0)
                {
                    store.Close();
                    return;
                }
            }

            store.Close();
            main_cert = certCol[0];
        }

        /// <summary>
        /// Picks the writer from the response content type. Types starting with image/ or
        /// application/ get a prefix written with BaseRout.GetBytes; anything else, such as
        /// text/html or an empty type, gets a UTF-8 prefix. In both cases resp_string is written
        /// before bytes.
        /// </summary>
        public static void WriteStructuredStream(VPSHttpListenerResp response,byte[] bytes,string resp_string)
        {
            if (IsBinaryType(response.ContentType))
                WriteStructuredStream(response.OutputStream, bytes, resp_string);
            else
                WriteStructuredStream(response.OutputStream,bytes, resp_string,System.Text.Encoding.UTF8);
        }

        private static bool IsBinaryType(string type)
        {
            // The prefix match is case-sensitive, so "Application/json" counts as text.
            return (!string.IsNullOrEmpty(type)) && (type.StartsWith("image/") || type.StartsWith("application/"));
        }

        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, string querystring)
        {
            // A null array gives a length of 0, so only the prefix is written.
            WriteStructuredStream(requestStream, byteData, 0, byteData != null ? byteData.Length : 0, querystring);
        }

        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, int Offset, string querystring)
        {
            // Writes from Offset to the end of the array; for a 10-byte array and Offset 4 that is
            // 6 bytes. byteData must not be null here.
            WriteStructuredStream(requestStream, byteData, Offset, byteData.Length - Offset, querystring);
        }

        /// <summary>
        /// Writes querystring first, then Length bytes of byteData from Offset, then flushes so
        /// everything reaches the underlying stream before the caller closes it or reads a reply.
        /// An empty querystring writes no prefix at all.
        /// </summary>
        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, int Offset, int Length, string querystring)
        {
            if (querystring.Length > 0) {
                    requestStream.Write(BaseRout.GetBytes(querystring), 0, querystring.Length);
            }

            
            //END WRITING

            if (byteData != null)
                requestStream.Write(byteData, Offset, Length);
            requestStream.Flush();
        }

        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, string querystring, System.Text.Encoding encoding)
        {
            // A null array gives a length of 0, so only the encoded prefix is written.
            WriteStructuredStream(requestStream, byteData, 0, byteData != null ? byteData.Length : 0, querystring, encoding);
        }

        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, int Offset, string querystring, System.Text.Encoding encoding)
        {
            // Writes from Offset to the end of the array; byteData must not be null here.
            WriteStructuredStream(requestStream, byteData, Offset, byteData.Length - Offset, querystring, encoding);
        }
        /// <summary>
        /// Same layout as the overload without an encoding, but the prefix bytes come from the
        /// given encoding and their full encoded length is written. A failure while writing the
        /// prefix is logged with the prefix text and does not stop the payload from being written.
        /// </summary>
        public static void WriteStructuredStream(System.IO.Stream requestStream, byte[] byteData, int Offset, int Length, string querystring, System.Text.Encoding encoding)
        {
            if (querystring.Length > 0)
            {
                byte[] querystringByte = encoding.GetBytes(querystring);
                try
                {
                    
                    if(querystringByte.Length == querystring.Length)
                        requestStream.Write(querystringByte, 0, querystringByte.Length);
                    else
                   requestStream.Write(querystringByte, 0, querystringByte.Length);
                }
                catch (Exception X)
                {
                    BaseRout.LogException(X, "querystring = " + querystring);
                }
            }

            if (byteData != null)
                requestStream.Write(byteData, Offset, Length);
            requestStream.Flush();


        }
    

         /// <summary>
         /// Writes the whole array with no prefix; a null array only flushes. SendReceiveData sends
         /// its request body through this overload.
         /// </summary>
         public static void WriteStructuredStream(Stream requestStream, byte[] byteData)
        {
            if (byteData != null)
                requestStream.Write(byteData, 0, byteData.Length);
            requestStream.Flush();
        }


        /// <summary>
        /// Reads a body into memory. With a positive ContentLength it reads in rounds: each round
        /// reads until the stream reports no more data or the expected length is reached. If still
        /// short, it sleeps 250 ms and tries again, for at most 250 rounds (about 62 seconds of
        /// waiting). A negative length means unknown, so it reads until the stream ends; a length
        /// of 0 returns null. A short read returns only the bytes that arrived.
        /// </summary>
        public static byte[] GetStructuredStream(long ContentLength,System.IO.Stream responseStream) 
        {
            byte[] reqdata = null;
            int count = 0;
            int len = 0;
            int loopmax = 250;

            MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Retrieving Data from HTTP Request [Content Length={0}]",ContentLength.ToString()));

            // read full buffer...
            if (ContentLength > 0)
            {
                // The buffer is at most 64 KB; for ContentLength 100000 the first read asks for
                // 65536 bytes and the next for the remaining 34464.
                byte[] chunk = new byte[(int)Math.Min(ContentLength, 65536L)];
                MemoryStream received = new MemoryStream();
                count = 0;
                for (; count < loopmax; count++)
                {
                    int bytesRead;
                    // Each read is capped at the bytes still expected, so it never consumes data
                    // past the declared body.
                    while (len < ContentLength
                        && (bytesRead = responseStream.Read(chunk, 0, (int)Math.Min((long)chunk.Length, ContentLength - len))) > 0)
                    {
                        received.Write(chunk, 0, bytesRead);
                        len += bytesRead;
                    }
                    if (!(len < ContentLength)) break;
                    BaseRout.ProcessMessageAndSleep(250);
                }
                reqdata = received.ToArray();


                // count equals loopmax only when every round ended short, because a complete read
                // breaks out earlier.
                if(count == loopmax)
                    BaseRout.LogException(string.Format("Insufficient amount of bytes received from HTTP request. [Expected={0} | Retrieved={1} | Attempted {2} Reads]",ContentLength.ToString(), len.ToString(),loopmax.ToString()));
            }
            else if (ContentLength < 0)
            {
                byte[] chunk = new byte[65536];
                MemoryStream received = new MemoryStream();
                int bytesRead;
                while ((bytesRead = responseStream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    received.Write(chunk, 0, bytesRead);
                    len += bytesRead;
                }
                reqdata = received.ToArray();
            }
            MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Done Retrieving Data from HTTP Request [Length Retrieved={0}]",len.ToString()));
            
            // The stream is closed here in every case, so callers must not reuse it afterwards.
            responseStream.Close();
            return reqdata;
        }

        /// <summary>
        /// Parses a frame whose first 9 characters hold the message length as decimal text,
        /// followed by the message itself. For "000000012" followed by 12 characters, respString
        /// gets those 12 characters and 21 is returned, the offset just past the message. When the
        /// parsed length is 0, respString keeps its old value and 9 is returned.
        /// </summary>
        public static int BreakStructuredStream(byte[] reqdata,ref string respString) 
        {
            
            // read the length at first 9 places (total 9 bytes) Cafi spec
            string strMsgLen = BaseRout.GetString(reqdata, 0, 9);
            int msgLen = BaseRout.atoi(strMsgLen, 0);
            if (msgLen > 0) respString = BaseRout.GetString(reqdata, 9, msgLen);
            return msgLen + 9;
        }

        public static byte[] SendReceiveData(bool isSsl, string l_url, byte[] byteData ){
            // Uses a default timeout of 3600 seconds (one hour) and logs exceptions rather than
            // throwing them.
            return SendReceiveData(isSsl,l_url, byteData, 3600, true);
        }
        public static byte[] SendReceiveData(bool isSsl,
            string l_url, byte[] byteData, int timeout)
        { 
            return SendReceiveData(isSsl, l_url, byteData, timeout, true);
        }
        public static byte[] SendReceiveData(bool isSsl,
            string l_url, byte[] byteData, int timeout,bool catchExceptions)
        {
            string l_reqstr = "application/octet-stream";

            string namevaluelist = l_url;

            bool fhttps = isSsl;
            if (fhttps)
                namevaluelist = "https://" + namevaluelist;
            else
                namevaluelist = "http://" + namevaluelist;

            try
            {
                
                
                
                VPSHttpReq req = VPSHttpReq.Create(namevaluelist);

                if (GetDefCredential)
                {
                   req.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }

                    
                // The proxy is resolved once and reused for every later request; when both
                // credential sources exist, the network credentials win because they are assigned
                // last.
                if (prxy == null)
                {
                    try
                    {
                        prxy = System.Net.WebProxy.GetDefaultProxy();
                        if (prxy.Address == null) prxy = null;
                        else
                        {
                            if (System.Net.CredentialCache.DefaultCredentials != null)
                                prxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                            if (System.Net.CredentialCache.DefaultNetworkCredentials != null)
                                prxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                        }
                    }
                    catch(Exception ex)
                    {
                        BaseRout.LogException(ex, string.Format("Error : send rcv data failed: {0}", ex.Message));
                    }
                }

                if ( prxy != null )
                    req.Proxy = prxy;

                if (fhttps)
                {
                    // Installed once for the whole process, so it also governs https requests made
                    // elsewhere after this point.
                    if (!DidDefaultPolicy)
                    {
                        System.Net.ServicePointManager.CertificatePolicy = new MyPolicy();
                        DidDefaultPolicy = true;
                    }
                }

                try
                {
                    // timeout is in seconds; 3600 becomes 3600000 ms.
                    req.Timeout = timeout * 1000;
                    req.ContentType = l_reqstr;
                    req.Method = "POST";
                    // ContentLength is set before the body is written because the request stream
                    // expects exactly this many bytes.
                    req.ContentLength = byteData.Length;

                        WriteStructuredStream(req.GetRequestStream(), byteData);
                }
                catch (Exception X)
                {
                    if (catchExceptions) BaseRout.LogException(X, "URL: " + namevaluelist + " - https send request failed.");
                    else throw X;
                }

                try
                {
                    byte[] reqdata = new byte[0];
                    VPSHttpResp resp = (VPSHttpResp)req.GetResponse();
                    try
                    {
                        // GetStructuredStream closes the response stream itself; resp.Close in the
                        // finally block releases the response even when reading throws.
                        reqdata = GetStructuredStream(resp.ContentLength,resp.GetResponseStream());
                    }
                    finally
                    {
                        resp.Close();
                    }
                    return reqdata;
                }
                catch(Exception X) { 
                   if( catchExceptions )BaseRout.LogException(X, "URL: " + namevaluelist + " - https get response failed.");
                   else throw X;
                }
            }
            catch (Exception X)
            {
                if (catchExceptions) BaseRout.LogException(X, "URL: " + namevaluelist + " - https connection failed. ");
                else throw X;
            }
            // Reached only after an exception was caught and logged.
            return null;
        }


        public static string SendTrans(string ip, string reqdata,bool ssl)
        { 
            return SendTrans(ip,reqdata,ssl,3600,true);
        }
        public static string SendTrans(string ip, string reqdata, bool ssl, int timeout)
        {
            return SendTrans(ip, reqdata, ssl, timeout, true);
        }
        /// <summary>
        /// Converts reqdata with BaseRout.GetBytes, sends it and decodes the reply as ASCII;
        /// returns null when SendReceiveData fails with catchExceptions true.
        /// </summary>
        public static string SendTrans(string ip, string reqdata, bool ssl, int timeout, bool catchExceptions)
        {
            byte[] bytes = SendReceiveData(ssl, ip, BaseRout.GetBytes(reqdata), timeout, catchExceptions);
            if (bytes != null) return Encoding.ASCII.GetString(bytes);
            return null;
        }
        /// <summary>
        /// Uses the same encoding for the request text and the reply, so both ends must agree on
        /// it.
        /// </summary>
        public static string SendTrans(string ip, string reqdata, bool ssl, int timeout, bool catchExceptions,Encoding encoding)
        {
            byte[] bytes = SendReceiveData(ssl, ip, encoding.GetBytes(reqdata), timeout, catchExceptions);
            if (bytes != null) return encoding.GetString(bytes);
            return null;
        }

    }

        /// <summary>
        /// Certificate check for https requests: a certificateProblem of 0 means no validation
        /// problem was found and the connection proceeds; any other value rejects it.
        /// </summary>
        public class MyPolicy : System.Net.ICertificatePolicy
        {
            public bool CheckValidationResult(
                System.Net.ServicePoint srvPoint,
                System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                System.Net.WebRequest request,
                int certificateProblem)
            {
                return certificateProblem == 0;
            }
        }



}
