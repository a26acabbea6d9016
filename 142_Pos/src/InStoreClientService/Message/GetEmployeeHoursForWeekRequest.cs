/*
 * Asks for one employee's hours in a given business week, carrying an employee id and a week date
 * that are read-only after construction or Read. Both go on the wire after the RequestBase fields,
 * date first and id second. That is the opposite of the constructor's argument order.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetEmployeeHoursForWeekRequest : RequestBase
    {
        private DateTime _businessWeek;

        private int _targetEmployeeId;

        public DateTime BusinessWeek
        {
            get { return _businessWeek; }
        }

        public int TargetEmployeeId
        {
            get { return _targetEmployeeId; }
        }

        /// <summary>
        /// The parameterless form leaves the id at 0 and the week at DateTime.MinValue until Read
        /// fills them.
        /// </summary>
        public GetEmployeeHoursForWeekRequest()
        {
        }

        [JsonConstructor]
        public GetEmployeeHoursForWeekRequest(int targetEmployeeId, DateTime businessWeek)
        {
            _targetEmployeeId = targetEmployeeId;
            _businessWeek = businessWeek;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The date is consumed before the id to mirror Write; swapping either side alone would
            // misread both values.
            _businessWeek = reader.ReadDateTime();
            _targetEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(_businessWeek);
            writer.WriteInt32(_targetEmployeeId);
        }
    }
}
