using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos {

    /// <summary>
    /// HourlySalesByDestinationCriteria
    /// </summary>
    [Serializable]
    public class HourlySalesByDestinationCriteria : ReportCriteriaBase {

        /// <summary>
        /// Gets or sets the sales type
        /// </summary>
        public SalesType SalesType { get; set; }

        /// <summary>
        /// The list of Group Ids
        /// </summary>
        public List<int> GroupIds { get; set; }

        /// <summary>
        /// The list of Employee Ids
        /// </summary>
        public List<int> EmployeeIds { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public HourlySalesByDestinationCriteria() {
            // Net is the default sales type, and both id lists start empty so Write never counts a
            // null list.
            SalesType = SalesType.Net;
            GroupIds = new List<int>();
            EmployeeIds = new List<int>();
        }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            base.Read(reader);
            // SalesType is stored as a 16-bit value here, not a byte as other enums are, so Write
            // must use WriteInt16 to match.
            SalesType = (SalesType)reader.ReadInt16();
            // Each list is stored as a count followed by that many ints; the count also sizes the
            // new list, and a negative count throws.
            int groupCnt = reader.ReadInt32();
            GroupIds = new List<int>(groupCnt);
            for (int i = 0; i < groupCnt; i++) {
                int temp = reader.ReadInt32();
                GroupIds.Add(temp);
            }

            // Employee ids follow the group ids; the order matches Write.
            int employeeCnt = reader.ReadInt32();
            EmployeeIds = new List<int>(employeeCnt);
            for (int i = 0; i < employeeCnt; i++) {
                int temp = reader.ReadInt32();
                EmployeeIds.Add(temp);
            }
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt16((short)SalesType);
            // Counts are written before the items so Read knows how many ints to take.
            writer.WriteInt32(GroupIds.Count);
            foreach (int temp in GroupIds) {
                writer.WriteInt32(temp);
            }

            writer.WriteInt32(EmployeeIds.Count);
            foreach (int temp in EmployeeIds) {
                writer.WriteInt32(temp);
            }
        }

        /// <summary>
        /// Initialize the properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            // The current values are the fallbacks, so missing elements keep Net and the empty
            // lists.
            SalesType = reader.ReadEnum("SalesType", SalesType);
            GroupIds = reader.ReadInt32List<List<int>>("GroupIds", "GroupId", GroupIds);
            EmployeeIds = reader.ReadInt32List<List<int>>("EmployeeIds", "EmployeeId", EmployeeIds);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            // No default is passed, so the sales type is always written.
            writer.WriteEnum("SalesType", SalesType);
            writer.WriteInt32List("GroupIds", "GroupId", GroupIds);
            writer.WriteInt32List("EmployeeIds", "EmployeeId", EmployeeIds);
        }
    }
}
