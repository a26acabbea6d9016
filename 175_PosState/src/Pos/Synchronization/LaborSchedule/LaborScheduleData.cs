using System;
using Syrator.Foundation;

namespace Pos.Synchronization.LaborSchedule
{
    /// <summary>
    /// Holds data for labor scheduling adds, updates, and deletes.  Do not add anything to this object unless it is
    /// intended to be sent to clients.
    ///
    /// If you simply need a data structure to move resulting values within the pos server, create a new POCO other
    /// than this because this class is in a shared project that is deployed to the clients.  Arbitrary renaming and
    /// refactoring could break client applications.
    /// </summary>
    public class LaborScheduleData : ISerialize
    {
        #region Fields and properties

        public DateTime BusinessDate { get; set; }

        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// This is the object that client will consume.  It should be filled in with data that the client
        /// requested via criteria that were received from the client.
        /// </summary>
        public LaborScheduleDay Schedule { get; set; }

        #endregion

        #region ctor

        public LaborScheduleData()
        {
        }

        public LaborScheduleData(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime)
        {
            this.BusinessDate = businessDate;
            this.Schedule = schedule;
            this.ModifiedTime = modifiedTime;
        }

        #endregion

        #region ISerialize IMPLEMENTATION

        /// <summary>
        /// Order must mirror Write: business date, modified time, then the schedule object.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.ModifiedTime = reader.ReadDateTime();
            this.Schedule = reader.ReadObject<LaborScheduleDay>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteDateTime(this.ModifiedTime);
            writer.WriteObject(this.Schedule);
        }

        #endregion
    }
}
