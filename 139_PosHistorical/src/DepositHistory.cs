/*
 * One edit record for a deposit: which activity and field changed, who made the edit and when, and
 * the old and new values as text. It has a compact binary form and a named XML form, and the two
 * encode enums and strings differently.
 */
using System;
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class DepositHistory : ISerialize, IXmlSerialize
    {
        public int DepositId { get; set; }
        public DepositActivity Activity { get; set; }
        public DepositField Field { get; set; }
        /// <summary>
        /// Nullable employee id, carried with the Int32Null calls in both formats.
        /// </summary>
        public int? EditedByEmployeeId { get; set; }
        public Guid EditedByUserId { get; set; }
        public DateTime EditTime { get; set; }
        [SerializeNull]
        public string OriginalValue { get; set; }
        [SerializeNull]
        public string NewValue { get; set; }

       
        /// <summary>
        /// The binary order is fixed and unnamed, so Read must consume exactly what Write emits, in
        /// the same sequence.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.DepositId = reader.ReadInt32();
            // Activity travels as a signed byte and Field as an unsigned byte, so only enum values
            // inside those ranges come back unchanged.
            this.Activity = (DepositActivity)reader.ReadSByte();
            this.Field = (DepositField)reader.ReadByte();
            this.EditedByEmployeeId = reader.ReadInt32Null();
            this.EditedByUserId = reader.ReadGuid();
            this.EditTime = reader.ReadDateTime();
            this.OriginalValue = reader.ReadStringNull();
            this.NewValue = reader.ReadStringNull();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.DepositId);
            writer.WriteSByte((sbyte)this.Activity);
            writer.WriteByte((byte)this.Field);
            writer.WriteInt32Null(this.EditedByEmployeeId);
            writer.WriteGuid(this.EditedByUserId);
            writer.WriteDateTime(this.EditTime);
            writer.WriteStringNull(this.OriginalValue);
            writer.WriteStringNull(this.NewValue);
        }
        /// <summary>
        /// Each XML read looks up a value by element name and also receives the property's current
        /// value. The enums go through ReadEnum rather than byte casts.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.DepositId = reader.ReadInt32("DepositId", this.DepositId);
            this.Activity = reader.ReadEnum<DepositActivity>("Activity", this.Activity);
            this.Field = reader.ReadEnum<DepositField>("Field", this.Field);
            this.EditedByEmployeeId = reader.ReadInt32Null("EditedByEmployeeId", this.EditedByEmployeeId);
            this.EditedByUserId = reader.ReadGuid("EditedByUserId", this.EditedByUserId);
            this.EditTime = reader.ReadDateTime("EditTime", this.EditTime);
            // Unlike the binary form, the XML form uses plain ReadString and WriteString for the
            // two value strings.
            this.OriginalValue = reader.ReadString("OriginalValue", this.OriginalValue);
            this.NewValue = reader.ReadString("NewValue", this.NewValue);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("DepositId", this.DepositId);
            writer.WriteEnum("Activity", this.Activity);
            writer.WriteEnum("Field", this.Field);
            writer.WriteInt32Null("EditedByEmployeeId", this.EditedByEmployeeId);
            writer.WriteGuid("EditedByUserId", this.EditedByUserId);
            writer.WriteDateTime("EditTime", this.EditTime);
            writer.WriteString("OriginalValue", this.OriginalValue);
            writer.WriteString("NewValue", this.NewValue);
        }
    }
}
