/*
 * Turns audit entries into a fixed binary sequence and back through the ISerialize reader and
 * writer. AuditDetail writes its five values in one set order. AuditDetails writes an item count,
 * then each entry as a nested object. No field names go into the stream, so each Read must consume
 * exactly what the matching Write produced, in the same order and with the same types.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
    #region Audit Details class

    [XmlSerializeIgnore]
    public class AuditDetail : ISerialize
    {
        #region Public Properties

        public DateTime EventTime { get; set; }
        public int EmployeeId { get; set; }
        public int TerminalId { get; set; }
        public int Sequence { get; set; }
        public string Description { get; set; }

        #endregion
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            EventTime = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            TerminalId = reader.ReadInt32();
            Sequence = reader.ReadInt32();
            Description = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(EventTime);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(TerminalId);
            writer.WriteInt32(Sequence);
            writer.WriteString(Description);
        }

        #endregion
    }

    #endregion
    #region Audit Details collection class

    [XmlSerializeIgnore]
    public class AuditDetails : List<AuditDetail>, ISerialize
    {
        #region Constructors

        public AuditDetails()
        {
        }

        public AuditDetails(IEnumerable<AuditDetail> collection)
            : base(collection)
        {
        }

        #endregion
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The leading count presizes the list before the loop; a negative count makes the
            // Capacity setter throw ArgumentOutOfRangeException before any item is read.
            int length = reader.ReadInt32();
            Capacity = length;
            for (int i = 0; i < length; i++)
            {
                AuditDetail obj = reader.ReadObject<AuditDetail>();
                Add(obj);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            // Each element is reached through ISerialize because AuditDetail implements Read and
            // Write explicitly; with three entries the stream holds 3 followed by three nested
            // objects.
            foreach (ISerialize obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        #endregion
    }

    #endregion
}
