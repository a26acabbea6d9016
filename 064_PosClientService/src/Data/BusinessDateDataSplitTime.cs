using System;
using Syrator.Foundation;

namespace Pos.ClientService.Data
{
    /// <summary>
    /// Used as a param reply object on the bool IsBusinessDateChanged method
    /// </summary>
    public class BusinessDateDataSplitTime : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public DateTime SplitTime { get; set; }

        /// <summary>
        /// Fields are read in the order they are written, so both methods must change together to
        /// keep the wire format aligned.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            SplitTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteDateTime(SplitTime);
        }
    }
}
