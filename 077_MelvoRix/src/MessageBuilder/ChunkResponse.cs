/*
 * Data shapes for a chunked response. ChunkResponse carries identifiers, response code and text,
 * encryption and paging fields, and the raw ChunkData string. The parsed payload nests ChunkData,
 * then GetOLPacketData with totals, then TransDetailsData1, then a list of TransDetailData1
 * records, each one transaction. The XmlRoot and XmlElement attributes set element names for
 * XmlSerializer.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.SecurityManager.EncryptionManager;

namespace MelvoRix.MessageBuilder
{
    public class ChunkResponse
    {
        public string POSID { get; set; }

        public string APPID { get; set; }

        public string CCTID { get; set; }

        public string ResponseCode { get; set; }

        public string ResponseText { get; set; }

        public string DateTime { get; set; }

        public string FormFactorId { get; set; }

        public string EncFlag { get; set; }

        public string ApiName { get; set; }

        public string CurrentPacket { get; set; }

        public string TotalPacket { get; set; }

        /// <summary>
        /// "Y" means more chunks follow and "N" marks the last. ChunkJsonResponse compares these
        /// exact strings.
        /// </summary>
        public string NextPacket { get; set; }

        /// <summary>
        /// XmlIgnore keeps this property out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public string TempGetOLPacketData { get; set; }

        /// <summary>
        /// Holds the encrypted text first and the decrypted JSON after
        /// ChunkJsonResponse.ProcessRequest, which then sets it to null once ChunkData1 is filled.
        /// </summary>
        public string ChunkData { get; set; }

        public ChunkData ChunkData1 { get; set; }

        public GetOLPacketData GetOLPacketData { get; set; }

    }

    [XmlRoot(ElementName = "ChunkData")]
    public class ChunkData
    {
        public GetOLPacketData GetOLPacketData { get; set; }
    }

    [XmlRoot(ElementName = "GetOLPacketData")]
    public class GetOLPacketData
    {
        public string TotalTransCount { get; set; }

        public string TotalTransAmount { get; set; }

        public TransDetailsData1 TransDetailsData { get; set; }
    }

    [XmlRoot(ElementName = "TransDetailsData")]
    public class TransDetailsData1
    {
        /// <summary>
        /// Starts with an empty list, so records can be added at once and an empty set is never
        /// null.
        /// </summary>
        public TransDetailsData1()
        {
            TransDetailData = new List<TransDetailData1>();
        }

        /// <summary>
        /// Each record is written as a repeated TransDetailData element directly under
        /// TransDetailsData, with no extra wrapper element.
        /// </summary>
        [XmlElement(ElementName = "TransDetailData")]
        public List<TransDetailData1> TransDetailData { get; set; }

    }

    [XmlRoot(ElementName = "TransDetailData")]
    public class TransDetailData1
    {
        public string Id { get; set; }

        public string TransIdentifier { get; set; }

        public string TransTypeCode { get; set; }

        public string CardNumber { get; set; }

        public string TransAmount { get; set; }

        public string DateTme { get; set; }

        public string CardEntryMode { get; set; }

        public string ApprovalCode { get; set; }

        public string TransSequenceNumber { get; set; }

        public string CardExpiryDate { get; set; }

        public string ButtonSelection { get; set; }

        public string CardType { get; set; }

        public string EMVData { get; set; }

        public string BatchNumber { get; set; }
    }

    
}
