/*
 * Records one item void: the entry voided, the reason, the employee and approver ids, the till and
 * the time. It serializes itself in binary only, without a base class, so Read and Write must keep
 * the same six-field order, and Clone copies through BinarySerializer.
 */
namespace Pos.State.Ordering
{
    using System;
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;

    // this class is used to serialize the whole object directly (eg Serialize(OrderItemVoid);), so it implements the interface directly.
    public class OrderItemVoid :
        ISerialize
    {
        /// <summary>
        /// Backing field for VoidTime; the setter stores the value with milliseconds removed
        /// through TrimMilliseconds.
        /// </summary>
        private DateTime _voidTime;
        public int ParentEntryId
        {
            get;
            set;
        }

        public int VoidReasonId
        {
            get;
            set;
        }

        public int ApproverEmployeeId
        {
            get;
            set;
        }

        public int EmployeeId
        {
            get;
            set;
        }

        public int TillNumber
        {
            get;
            set;
        }

        public DateTime VoidTime
        {
            get
            {
                return _voidTime;
            }

            set
            {
                _voidTime = value.TrimMilliseconds();
            }
        }


        public OrderItemVoid Clone()
        {
            return BinarySerializer.Clone<OrderItemVoid>(this);
        }

        void ISerialize.Read(IReader reader)
        {
            this.ParentEntryId = reader.ReadInt32();
            this.VoidReasonId = reader.ReadInt32();
            this.ApproverEmployeeId = reader.ReadInt32();
            this.EmployeeId = reader.ReadInt32();
            this.TillNumber = reader.ReadInt32();
            // Assigns the field directly, bypassing the VoidTime setter, so the time is kept
            // exactly as read, without the millisecond trim.
            this._voidTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.ParentEntryId);
            writer.WriteInt32(this.VoidReasonId);
            writer.WriteInt32(this.ApproverEmployeeId);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteInt32(this.TillNumber);
            writer.WriteDateTime(this._voidTime);
        }
    }
}
