using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using System;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using System.Threading;
using System.IO;

namespace Fenletec.PosLib.Common.AppUtility
{
    /// <summary>
    /// Sends one payload per connection to the till and reads the reply as ASCII.
    /// </summary>
    public class TCPClient
    {
        /// <summary>
        /// Returns an empty string if the connection fails; only argument and socket errors are
        /// caught here, so other errors reach the caller.
        /// </summary>
        public static string SentRequest(TCP tcpAddress, JObject requestData)
        {
            string responseData = string.Empty;
            try
            {
                int port = tcpAddress.Port;
                TcpClient client = new TcpClient(tcpAddress.Host, port);

                var data = JsonConvert.SerializeObject(requestData);

                // ASCII encoding turns any non-ASCII character in the JSON into '?'.
                Byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(data);

                // Get a client stream for reading and writing.
                NetworkStream stream = client.GetStream();

                // Send the message to the connected TcpServer.
                stream.Write(dataBytes, 0, dataBytes.Length);

                // The buffer is reused for every read, and each read is decoded at once so earlier
                // data is never overwritten.
                Byte[] readBytes = new Byte[256000]; //256 KB, Server returns big data so increasing data block size.

                // String to store the response ASCII representation.
                string newResponse = string.Empty;

                // Read the first batch of the TcpServer response bytes.
                Thread.Sleep(400);
                Int32 bytes;
                do
                {
                    bytes = stream.Read(readBytes, 0, readBytes.Length);
                    responseData = System.Text.Encoding.ASCII.GetString(readBytes, 0, bytes);

                    newResponse += responseData;
                }
                // Reading goes on until the server closes the connection, or until nothing more is
                // buffered and what has come so far is a whole JSON reply.
                while (bytes > 0 && (stream.DataAvailable || !IsWholeJson(newResponse)));

                responseData = newResponse;
                // Close everything.
                stream.Close();
                client.Close();
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("ArgumentNullException: {0}", ex);
            }
            catch (SocketException ex)
            {
                Console.WriteLine("SocketException: {0}", ex);
            }
            return responseData;
        }

        private static bool IsWholeJson(string text)
        {
            try
            {
                JToken.Parse(text);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Frames the file as "FILE&lt;name&gt;FILE" followed by its raw bytes; for example app.log
        /// is sent as FILEapp.logFILE and then its contents. Errors are logged and an empty string
        /// is returned.
        /// </summary>
        public static string SendTerminalLogs(string filePath, TCP tcpAddress, string terminalID = null, int logLevel = 0)
        {
            string responseData = string.Empty;
            try
            {
                int port = tcpAddress.Port;
                TcpClient client = new TcpClient(tcpAddress.Host, port);

                string fileName = "FILE" + Path.GetFileName(filePath) + "FILE";
                Byte[] dataBytes = System.IO.File.ReadAllBytes(filePath);
                dataBytes = Combine(Encoding.ASCII.GetBytes(fileName), dataBytes);

                // Get a client stream for reading and writing.
                NetworkStream stream = client.GetStream();

                // Send the message to the connected TcpServer.
                stream.Write(dataBytes, 0, dataBytes.Length);

                Byte[] readBytes = new Byte[256000]; //256 KB, Server returns big data so increasing data block size.

                // String to store the response ASCII representation.
                string newResponse = string.Empty;

                // Read the first batch of the TcpServer response bytes.
                Thread.Sleep(400);
                do
                {
                    Int32 bytes = stream.Read(readBytes, 0, readBytes.Length);
                    responseData = System.Text.Encoding.ASCII.GetString(readBytes, 0, bytes);

                    newResponse += responseData;
                }
                while (stream.DataAvailable);

                responseData = newResponse;
                // Close everything.
                stream.Close();
                client.Close();
            }
            catch (Exception ex)
            {
                Logger.ExclusiveLog(message: "Exception: " + ex.Message, LogType.ERROR, logLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: ex);
            }
            return responseData;
        }

        /// <summary>
        /// Returns a new array with fileName's bytes first and fileData's bytes straight after.
        /// </summary>
        public static byte[] Combine(byte[] fileName, byte[] fileData)
        {
            var destination = new byte[fileName.Length + fileData.Length];
            Buffer.BlockCopy(fileName, 0, destination, 0, fileName.Length);
            Buffer.BlockCopy(fileData, 0, destination, fileName.Length, fileData.Length);
            return destination;
        }
    }
}
