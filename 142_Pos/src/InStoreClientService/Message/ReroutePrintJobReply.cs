/*
 * Holds one read-only boolean outcome that can be sent two ways: as a single boolean through the
 * ISerialize reader and writer, or as JSON through Newtonsoft.Json.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{ 
    [XmlSerializeIgnore]
    public class ReroutePrintJobReply : ISerialize
    {
        private bool _result;

        public bool Result { get { return _result; } }

        public ReroutePrintJobReply()
        {

        }
        /// <summary>
        /// Result has no setter, so Json.NET fills the value through this constructor's result
        /// parameter.
        /// </summary>
        [JsonConstructor]
        public ReroutePrintJobReply(bool result)
        {
            _result = result;
        }

        /// <summary>
        /// Reads exactly one boolean, matching what Write emits.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _result= reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(_result);
        }
    }
}
