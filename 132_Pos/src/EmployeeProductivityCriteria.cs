using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Adds employee group ids to the base report criteria. The base fields come first in both
    /// formats.
    /// </summary>
    [XmlSerialize]
    [Serializable]
    public class EmployeeProductivityCriteria : ReportCriteriaBase
    {
        /// <summary>
        /// Access the selected employee group identifiers
        /// </summary>        
        public List<int> GroupIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pos.EmployeeProductivityCriteria"/> class.
        /// </summary>
        public EmployeeProductivityCriteria()
        {
            this.GroupIds = new List<int>();
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="reader">The extensible data reader.</param>
        protected override void Read(IReader reader)
        {
            // The base must be read first, because Write writes it first.
            base.Read(reader);
            // The layout is a count followed by that many ints. A count of 0 gives an empty list,
            // never null.
            var count = reader.ReadInt32();
            this.GroupIds = new List<int>(count);
            for (int i = 0; i < count; ++i)
            {
                this.GroupIds.Add(reader.ReadInt32());
            }
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer">The extensible data writer.</param>
        protected override void Write(IWriter writer)
        {
            // The ints written here must match the order and count expected by Read.
            base.Write(writer);
            writer.WriteInt32(this.GroupIds.Count);
            foreach (int groupId in this.GroupIds)
            {
                writer.WriteInt32(groupId);
            }
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="reader">The XML data reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);            
            // A missing GroupIds element keeps the current list.
            this.GroupIds = reader.ReadInt32List("GroupIds", "GroupId", this.GroupIds);
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer">The XML data writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);            
            writer.WriteInt32List("GroupIds", "GroupId", this.GroupIds);
        }
    }
}
