/*
 * Reassembles a response that arrives as several messages, keeping the partial data per thread id
 * in a shared synchronized Hashtable. A caller reads NextPacket and ChunkData with
 * ParseChunkResponse, then passes them to ProcessChunkResponse. A "Y" flag stores or extends the
 * thread's buffer and returns the ACK text. An "N" flag merges the buffer into the final request,
 * removes the entry and returns the merged request. ProcessRequest handles a separate step: it
 * decrypts ChunkData, parses it into typed objects and serializes the result.
 */
using SecurityManager = UtilityManager.SecurityManager;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.SecurityManager.EncryptionManager;

namespace MelvoRix.MessageBuilder
{
    public class ChunkJsonResponse : MessageBase
    {
        /// <summary>
        /// Reply returned for every chunk flagged "Y", asking the sender for the next one.
        /// </summary>
        public const string Ack = "{\"ACK\":{}}";
        private static readonly ILog Log = LogManager.GetLogger("ChunkResponse");
        /// <summary>
        /// Keys are int thread ids and values are the chunk text gathered so far. An entry lives
        /// from a thread's first "Y" chunk until its "N" chunk. Synchronized makes each single call
        /// thread-safe, and the per-thread keys keep concurrent threads apart.
        /// </summary>
        public static readonly Hashtable HtGetChunkData = Hashtable.Synchronized(new Hashtable());
        public ChunkResponse ChunkResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Returns an empty string when deserializing, decrypting or parsing fails.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;
            try
            {
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessChunkResponse");

                ChunkJsonResponse request = JsonConvert.DeserializeObject<ChunkJsonResponse>(strRequest);
                // Decryption uses the message's EncFlag and DateTime fields, and the decrypted
                // text replaces the encrypted ChunkData.
                request.ChunkResponse.ChunkData = SecurityManager.EncryptionManager.GetDecryptedData(intThreadId, request.ChunkResponse.EncFlag, request.ChunkResponse.DateTime, request.ChunkResponse.ChunkData);
                request.ChunkResponse.ChunkData1 = JsonConvert.DeserializeObject<ChunkData>(request.ChunkResponse.ChunkData);
                // The raw text is cleared once it has been parsed, leaving ChunkData1 as the only
                // copy of the payload.
                request.ChunkResponse.ChunkData = null;
                strResponse = JsonHelper.SerializeJson(request, false, false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessChunkResponse");
            }
            catch (Exception ex)
            {

                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessChunkResponse: " + ex.Message);
            }

            return strResponse;
        }

        /// <summary>
        /// Returns 1 when both values were read and 0 on any failure, for example invalid JSON or a
        /// missing NextPacket. On failure the ref values may be left as they were.
        /// </summary>
        public int ParseChunkResponse(string strRequest, ref string nextPacket, ref string getChunkData)
        {
            try
            {
                JObject request = JObject.Parse(strRequest);

                // The JSON may have other top-level properties. The first property is used when
                // its path names ChunkResponse, and otherwise the last one is used. For example,
                // {"AdditionalInfo":{},"ChunkResponse":{...}} takes the last property.
                if (request.First.Path.Contains("ChunkResponse"))
                {
                    nextPacket = request[request.First.Path]["NextPacket"].ToString();
                    getChunkData = request[request.First.Path]["ChunkData"].ToString();
                }
                else
                {
                    nextPacket = request[request.Last.Path]["NextPacket"].ToString();
                    getChunkData = request[request.Last.Path]["ChunkData"].ToString();
                }


                return 1;
            }
            catch (Exception ex)
            {
                Log.Info($"{AesdkMethod.GetThreadID()}Error in ParseChunkResponse: {ex.Message}");
            }
            return 0;
        }

        /// <summary>
        /// Returns the ACK text while more chunks are expected and the merged request on the last
        /// chunk. It returns an empty string for an unknown flag or an error.
        /// </summary>
        public string ProcessChunkResponse(int threadId, string strRequest, string strNextPacketFlag, string strGetChunkData)
        {
            string strResponse = string.Empty;
            try
            {
                
                if (HtGetChunkData.ContainsKey(threadId))
                {
                    if (strNextPacketFlag == "Y")
                    {
                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}ChunkResponse data collection already contain data for ThreadID: {threadId}");
                        // Stored text comes first and the new chunk is added after it. For
                        // example, "AB" stored followed by "CD" gives "ABCD".
                        strGetChunkData = HtGetChunkData[threadId].ToString() + strGetChunkData;
                        HtGetChunkData[threadId] = strGetChunkData;

                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Sending <<ACK>> TO BELTETRA after receiving chunk data");                        
                        strResponse = Ack;

                    }
                    else if (strNextPacketFlag == "N")
                    {
                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}Last chunk of ChunkResponse data for Thread ID : {threadId}");
                        // Replaces the last chunk's text inside the raw request with all earlier
                        // chunks followed by it, so the request carries the whole payload. An empty
                        // last chunk has its ChunkData field set to the earlier chunks.
                        strRequest = !string.IsNullOrEmpty(strGetChunkData)
                            ? strRequest.Replace(strGetChunkData, HtGetChunkData[threadId].ToString() + strGetChunkData)
                            : SetChunkData(strRequest, HtGetChunkData[threadId].ToString());

                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}Final ChunkResponse data for ThreadID: {threadId}, Sign Data: {strRequest}");

                        // After removal, a key that is still present is set to an empty string, so
                        // stale chunks cannot be prepended to the thread's next response.
                        HtGetChunkData.Remove(threadId);
                        if (HtGetChunkData.ContainsKey(threadId))
                        {
                            Log.Info($"{AesdkMethod.GetThreadID(threadId)}Clearing ChunkResponse data from collection NOT successful for ThreadID: {threadId}");
                            HtGetChunkData[threadId] = string.Empty;
                            Log.Info($"{AesdkMethod.GetThreadID(threadId)}Set ChunkResponse data in collection to blank for ThreadID: {threadId}");
                        }
                        else
                        {
                            Log.Info($"{AesdkMethod.GetThreadID(threadId)}Clearing ChunkResponse data from collection successful for ThreadID: {threadId}");
                        }
                        strResponse = strRequest;
                    }
                }
                else if (strNextPacketFlag == "Y" && !HtGetChunkData.ContainsKey(threadId))
                {
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "ChunkResponse next packet value is : " + strNextPacketFlag);
                    HtGetChunkData[threadId] = strGetChunkData;

                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Sending <<ACK>> TO BELTETRA after receiving first chunk data");                   
                    strResponse = Ack;
                }
                else if (strNextPacketFlag == "N" && !HtGetChunkData.ContainsKey(threadId))
                {
                    Log.Info($"{AesdkMethod.GetThreadID(threadId)}Last chunk of ChunkResponse data for Thread ID : {threadId}");
                    strRequest = strRequest.Replace(strGetChunkData, Convert.ToString(HtGetChunkData[threadId]) + strGetChunkData);
                    Log.Info($"{AesdkMethod.GetThreadID(threadId)}Final ChunkResponse data for ThreadID: {threadId}, Sign Data: {strRequest}");

                    HtGetChunkData.Remove(threadId);
                    if (HtGetChunkData.ContainsKey(threadId))
                    {
                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}Clearing ChunkResponse data from collection NOT successful for ThreadID: {threadId}");
                        HtGetChunkData[threadId] = string.Empty;
                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}Set ChunkResponse data in collection to blank for ThreadID: {threadId}");
                    }
                    else
                    {
                        Log.Info($"{AesdkMethod.GetThreadID(threadId)}Clearing ChunkResponse data from collection successful for ThreadID: {threadId}");
                    }
                    strResponse = strRequest;
                }
                else
                {
                    Log.Info($"{AesdkMethod.GetThreadID(threadId)}Signature response received with no chunks for ThreadID: {threadId}");
                }
            }
            catch (Exception ex)
            {
                Log.Info($"{AesdkMethod.GetThreadID()}Error in ProcessChunkResponse: {ex.Message}");
            }
            return strResponse;
        }

        /// <summary>
        /// Uses the same first-or-last property rule as ParseChunkResponse. It overwrites ChunkData
        /// and returns compact JSON without indentation.
        /// </summary>
        private static string SetChunkData(string strRequest, string strChunkData)
        {
            JObject request = JObject.Parse(strRequest);
            string path = request.First.Path.Contains("ChunkResponse") ? request.First.Path : request.Last.Path;
            request[path]["ChunkData"] = strChunkData;
            return request.ToString(Formatting.None);
        }
    }
}
