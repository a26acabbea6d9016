/*
 * Records an EodCompleted event. It holds whether the run succeeded, the new business date and its
 * details, merchant account transaction numbers, and an optional list of batch close captures.
 * Values are set through the Json.NET constructor or read back from binary or XML. In binary form,
 * two nullable objects use the Null variants of the object calls. The capture list comes last,
 * behind a presence flag, so that a stream ending before it can still be read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Syrator.Foundation;
using Pos.State.Events.Data;

namespace Pos.State.Events
{
    /// <summary>
    ///  EODCompleteEvent
    /// </summary>
    public class EODCompleteEvent : EventBase
    {
        #region Properties

        /// <summary>
        /// Fields marked SerializeNull may be null. The binary form pairs ReadObjectNull with
        /// WriteObjectNull for two of them and uses a boolean flag for this list.
        /// </summary>
        [SerializeNull]
        private List<BatchCloseCapture> _batchCloseCaptures;

        /// <summary>
        /// Batch Close Captures
        /// </summary>
        public List<BatchCloseCapture> BatchCloseCaptures => _batchCloseCaptures;

        [SerializeNull]
        private MerchantAccountTransactionNumbers _merchantAccountTransactionNumbers;

        /// <summary>
        /// Merchant Account Transaction Numbers
        /// </summary>
        public MerchantAccountTransactionNumbers MerchantAccountTransctionNumbers => _merchantAccountTransactionNumbers;

        private DateTime _newBusinessDate;

        /// <summary>
        /// New Business Date
        /// </summary>
        public DateTime NewBusinessDate => _newBusinessDate;

        [SerializeNull]
        private NewBusinessDateDetails _newBusinessDateDetails;

        /// <summary>
        /// Details about the new business date preview event 
        /// </summary>
        public NewBusinessDateDetails NewBusinessDateDetails => _newBusinessDateDetails;

        /// <summary>
        /// Succeeded is the one value with a default of true in XML. The attribute, the default
        /// passed to ReadBoolean and the default passed to WriteBoolean all say true, and they need
        /// to stay in agreement.
        /// </summary>
        [XmlSerializeDefault("true")]
        private bool _succeeded;

        /// <summary>
        /// Succeeded
        /// </summary>
        public bool Succeeded => _succeeded;

        #endregion

        #region Constructors

        /// <summary>
        /// EODCompleteEvent
        /// </summary>
        public EODCompleteEvent() : base(Event.EodCompleted, true) { }

        /// <summary>
        /// EODCompleteEvent
        /// </summary>
        /// <param name="succeeded"></param>
        /// <param name="newBusinessDate"></param>
        /// <param name="merchantAccountTransactionNumbers"></param>
        /// <param name="batchCloseCaptures"></param>
        /// <param name="newBusinessDateDetails"></param>
        [JsonConstructor]
        public EODCompleteEvent(bool succeeded,
                                DateTime newBusinessDate,
                                MerchantAccountTransactionNumbers merchantAccountTransactionNumbers,
                                List<BatchCloseCapture> batchCloseCaptures,
                                NewBusinessDateDetails newBusinessDateDetails) : this()
        {
            _succeeded = succeeded;
            _newBusinessDate = newBusinessDate;
            _merchantAccountTransactionNumbers = merchantAccountTransactionNumbers;
            _batchCloseCaptures = batchCloseCaptures;
            _newBusinessDateDetails = newBusinessDateDetails;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read order mirrors Write: transaction numbers, business date, date details, success
            // flag, then the optional capture list.
            _merchantAccountTransactionNumbers = reader.ReadObjectNull<MerchantAccountTransactionNumbers>();
            _newBusinessDate                   = reader.ReadDateTime();
            _newBusinessDateDetails            = reader.ReadObjectNull<NewBusinessDateDetails>();
            _succeeded                         = reader.ReadBoolean();
            // Available is checked before the list flag, so a stream that ends right after the
            // success flag is accepted and _batchCloseCaptures keeps its initial null. When bytes
            // remain, a true flag is followed by a count and that many captures. For example,
            // true, 2 and two capture objects give a two-item list.
            if (reader.Available > 0)
            {
                bool readingList = reader.ReadBoolean();
                if (readingList)
                {
                    int batchCount = reader.ReadInt32();
                    _batchCloseCaptures = new List<BatchCloseCapture>(batchCount);
                    for (int i = 0; i < batchCount; i++)
                    {
                        BatchCloseCapture batchCaptures = reader.ReadObject<BatchCloseCapture>();
                        _batchCloseCaptures.Add(batchCaptures);
                    }
                }
                else
                {
                    // A false flag yields null rather than an empty list, matching a null list on
                    // the writing side.
                    _batchCloseCaptures = null;
                }
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectNull(_merchantAccountTransactionNumbers);
            writer.WriteDateTime(_newBusinessDate);
            writer.WriteObjectNull(_newBusinessDateDetails);
            writer.WriteBoolean(_succeeded);
            // A null list and an empty list are kept apart. Null writes only false, while an empty
            // list writes true and a count of 0.
            if (_batchCloseCaptures == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_batchCloseCaptures.Count);
                foreach (BatchCloseCapture batchCaptures in _batchCloseCaptures)
                {
                    writer.WriteObject(batchCaptures);
                }
            }
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _batchCloseCaptures                = reader.ReadObjectList<List<BatchCloseCapture>, BatchCloseCapture>(nameof(BatchCloseCaptures), "BatchCloseCapture", _batchCloseCaptures);
            // Transaction numbers are read as a list type whose items are
            // MerchantAccountTransactionNumber elements. The wrapper name is given as a literal
            // that matches the field's type name, not the public property's name.
            _merchantAccountTransactionNumbers = reader.ReadObjectList<MerchantAccountTransactionNumbers,MerchantAccountTransactionNumber>("MerchantAccountTransactionNumbers", "MerchantAccountTransactionNumber", _merchantAccountTransactionNumbers);
            _newBusinessDate                   = reader.ReadDateTime(nameof(NewBusinessDate), _newBusinessDate);
            _newBusinessDateDetails            = reader.ReadObject<NewBusinessDateDetails>(nameof(NewBusinessDateDetails), _newBusinessDateDetails);
            // The default here is the constant true, not the current field, so an XML record with
            // no Succeeded element reads as succeeded.
            _succeeded                         = reader.ReadBoolean(nameof(Succeeded), true);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectList(nameof(BatchCloseCaptures), "BatchCloseCapture", _batchCloseCaptures);
            writer.WriteObjectList("MerchantAccountTransactionNumbers", "MerchantAccountTransactionNumber", _merchantAccountTransactionNumbers);
            writer.WriteDateTime(nameof(NewBusinessDate), _newBusinessDate);
            writer.WriteObject(nameof(NewBusinessDateDetails), _newBusinessDateDetails);
            writer.WriteBoolean(nameof(Succeeded), _succeeded, true);
        }

        #endregion
    }
}
