/*
 * Reports three minute totals (regular, overtime and extended) as read-only values set only by the
 * JSON constructor or by Read. The wire order is extended, overtime, regular, which is the reverse
 * of the constructor's parameter order. Read and Write must keep that order together.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    
    public class GetEmployeeHoursForWeekReply : ISerialize
    {
        private int _extendedMinutes;

        private int _overtimeMinutes;

        private int _regularMinutes;

        public int ExtendedMinutes
        {
            get { return _extendedMinutes; }
        }

        public int OvertimeMinutes
        {
            get { return _overtimeMinutes; }
        }

        public int RegularMinutes
        {
            get { return _regularMinutes; }
        }

        public GetEmployeeHoursForWeekReply()
        {
        }

        /// <summary>
        /// Arguments arrive as regular, overtime, extended. For example, (2400, 120, 30) stores
        /// 2400 regular, 120 overtime and 30 extended minutes, and Write then emits 30, 120, 2400.
        /// </summary>
        [JsonConstructor]
        public GetEmployeeHoursForWeekReply(int regularMinutes, int overtimeMinutes, int extendedMinutes)
        {
            _regularMinutes = regularMinutes;
            _overtimeMinutes = overtimeMinutes;
            _extendedMinutes = extendedMinutes;
        }

        /// <summary>
        /// There is no base call because this type implements ISerialize directly instead of
        /// deriving from RequestBase.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            _extendedMinutes = reader.ReadInt32();
            _overtimeMinutes = reader.ReadInt32();
            _regularMinutes = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(_extendedMinutes);
            writer.WriteInt32(_overtimeMinutes);
            writer.WriteInt32(_regularMinutes);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
