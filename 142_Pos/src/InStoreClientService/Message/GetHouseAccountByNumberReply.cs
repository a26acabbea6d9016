using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reply carrying the house account found by number; null when there is none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetHouseAccountByNumberReply : ISerialize
    {
        private HouseAccount _account;

        public HouseAccount Account
        {
            get { return _account; }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public GetHouseAccountByNumberReply()
        {
        }

        [JsonConstructor]
        public GetHouseAccountByNumberReply(HouseAccount account)
        {
            _account = account;
        }

        void ISerialize.Read(IReader reader)
        {
            _account = reader.ReadObjectNull<HouseAccount>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(_account);
        }
    }
}
