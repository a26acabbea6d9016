/*
 * Names a printer and the printer to reroute it to, both as int ids sent after the base request
 * fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reroutes a printer to another printer.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReroutePrinterRequest : RequestBase
    {
        public int PrinterId { get; private set; }

        public int ReroutePrinterId { get; private set; }

        public ReroutePrinterRequest()
        {
        }

        [JsonConstructor]
        public ReroutePrinterRequest(int printerId, int reroutePrinterId)
        {
            PrinterId = printerId;
            ReroutePrinterId = reroutePrinterId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // PrinterId is read before ReroutePrinterId, as they are written. Both are Int32, so a
            // swap on one side would exchange source and target without any error; for example, 4
            // to 7 would arrive as 7 to 4.
            PrinterId = reader.ReadInt32();
            ReroutePrinterId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(PrinterId);
            writer.WriteInt32(ReroutePrinterId);
        }
    }
}
