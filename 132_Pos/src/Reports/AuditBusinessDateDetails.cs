/*
 * Makes a list of audit business-date details serializable: Write stores the element count and
 * then each element as an object, and Read reads that layout back by appending.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// This class contains all the details of fiscal day(s), for an audit.
    /// </summary>
    public sealed class AuditBusinessDateDetails : List<AuditBusinessDateDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();
            // Presizes for the stored count; List throws if Capacity is set below its current
            // Count, so Read expects to start on an empty list.
            Capacity = count;

            for (Int32 i = 0; i < count; i++)
            {
                AuditBusinessDateDetail AuditBusinessDateDetail = reader.ReadObject<AuditBusinessDateDetail>();
                Add(AuditBusinessDateDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (AuditBusinessDateDetail i in this)
            {
                writer.WriteObject(i);
            }
        }
    }
}
