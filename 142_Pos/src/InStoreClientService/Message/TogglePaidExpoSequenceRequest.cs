/*
 * Asks for the paid expo sequence to be toggled on one lane. The lane id is the only field, and it
 * is written and read after the base fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class TogglePaidExpoSequenceRequest : RequestBase
    {
        public int LaneId { get; set; }
       
        /// <summary>
        /// Constructor
        /// </summary>
        public TogglePaidExpoSequenceRequest()
        {            
        }
      
        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public TogglePaidExpoSequenceRequest(int laneId)
        {
            // The lane id is stored as given, with no range check.
            LaneId = laneId;
        }
        
        protected override void Read(IReader reader)
        {
            base.Read(reader);   
            LaneId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(LaneId);
        }        
    }
}
