/*
 * Asks for the customers matching a search text, at most RowCount of them. After the base
 * request's fields it writes the text with WriteStringNull and then the row count as an Int32.
 * Read takes them back in that order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the customers matching a search text, at most RowCount of them.
    /// </summary>
    [XmlSerializeIgnore]
    public class LookupCustomerRequest : RequestBase
    {
        public string SearchString { get; private set; }

        /// <summary>
        /// An Int32 count, which this class passes on without checking its range.
        /// </summary>
        public int RowCount { get; private set; }

        public LookupCustomerRequest()
        {
        }

        [JsonConstructor]
        public LookupCustomerRequest(string searchString, int rowCount)
        {
            SearchString = searchString;
            RowCount = rowCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            SearchString = reader.ReadStringNull();
            RowCount = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(SearchString);
            writer.WriteInt32(RowCount);
        }
    }
}
