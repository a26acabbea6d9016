/*
 * Holds the settings for the SVS gift processor variant: division, merchant and store numbers,
 * plus a list of card number ranges. Write stores the base data, then the three strings, then the
 * list as a count followed by each range. Read rebuilds them in the same order.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class SvsGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SvsGiftOptions"/> class.
        /// </summary>
        public SvsGiftOptions() : base(GiftProcessor.Svs)
        {
            // The list starts empty because Write reads its Count without a null check.
            SVSCardNumberRanges = new List<SVSCardNumberRange>();
        }

        [DataMember]
        public string DivisionNumber
        {
            get => _divisionNumber;
            set => SetProperty(ref _divisionNumber, value);
        }
        
        [DataMember]
        public string MerchantNumber
        {
            get => _merchantNumber;
            set => SetProperty(ref _merchantNumber, value);
        }

        [DataMember]
        public string StoreNumber
        {
            get => _storeNumber;
            set => SetProperty(ref _storeNumber, value);
        }
        
        [DataMember]
        public List<SVSCardNumberRange> SVSCardNumberRanges { get; set; }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_divisionNumber);
            // Merchant and store numbers use WriteString with null replaced by an empty string, so
            // a null merchant number is written as empty and comes back from Read as an empty
            // string, not null. The division number keeps the WriteStringNull pairing.
            writer.WriteString(_merchantNumber ?? string.Empty);
            writer.WriteString(_storeNumber ?? string.Empty);
            writer.WriteInt32(SVSCardNumberRanges.Count);
            foreach (var c in SVSCardNumberRanges)
                writer.WriteObject(c);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _divisionNumber = reader.ReadStringNull();
            _merchantNumber = reader.ReadString();
            _storeNumber = reader.ReadString();
            // The count sizes a new list that replaces the old one; a count of zero yields an
            // empty list.
            var n = reader.ReadInt32();
            SVSCardNumberRanges = new List<SVSCardNumberRange>(n);
            for (var i = 0; i < n; ++i)
            {
                var c = reader.ReadObject<SVSCardNumberRange>();
                SVSCardNumberRanges.Add(c);
            }
        }

        [SerializeNull]
        private string _divisionNumber;
        private string _merchantNumber;
        private string _storeNumber;
    }
}
