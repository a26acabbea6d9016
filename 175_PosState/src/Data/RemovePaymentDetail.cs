/*
 * Names a payment to remove by its id and the till number it belongs to. Both are written as Int32
 * values in binary, or as named Id and TillNumber elements in XML, and they are set only by the
 * constructor or a Read.
 */
namespace Pos.State.Data
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class RemovePaymentDetail : ISerialize, IXmlSerialize
    {
        private int _id;

        private int _tillNumber;

        public RemovePaymentDetail()
        {
        }

        [JsonConstructor]
        public RemovePaymentDetail(int id, int tillNumber)
        {
            this._id = id;
            this._tillNumber = tillNumber;
        }

        public int Id
        {
            get { return this._id; }
        }

        public int TillNumber
        {
            get { return this._tillNumber; }
        }

        /// <summary>
        /// Id is read before TillNumber, matching Write. Swapping the order on either side would
        /// exchange the two values.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this._id = reader.ReadInt32();
            this._tillNumber = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this._id);
            writer.WriteInt32(this._tillNumber);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this._id = reader.ReadInt32("Id", this._id);
            this._tillNumber = reader.ReadInt32("TillNumber", this._tillNumber);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this._id);
            writer.WriteInt32("TillNumber", this._tillNumber);
        }
    }
}
