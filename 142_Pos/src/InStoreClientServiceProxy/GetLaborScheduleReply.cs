/*
 * Reply message wrapping a LaborScheduleDay result as an auto-property, which ReadObjectNull and
 * WriteObjectNull carry in both directions.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetLaborScheduleReply : ISerialize
    {
        /// <summary>
        /// Marked SerializeNull to match the Null object calls used in Read and Write.
        /// </summary>
        [SerializeNull()]
        public LaborScheduleDay RequestResult { get; set; }

        public GetLaborScheduleReply () {}

        public GetLaborScheduleReply (LaborScheduleDay requestResult)
        {
            RequestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            RequestResult = reader.ReadObjectNull<LaborScheduleDay> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(RequestResult);
        }
    }
}
