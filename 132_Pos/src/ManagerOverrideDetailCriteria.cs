/*
 * Report criteria adding optional login and approval user filters, as Guids and as legacy int ids,
 * plus button name and action filters. Every Read and Write calls the base first, so base fields
 * come before these. The binary pair uses the same field order in both directions. In XML the
 * Guids are written as plain values, with Guid.Empty standing for null. The ints and strings read
 * back as null when their elements are absent.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos
{
    [Serializable]
    public class ManagerOverrideDetailCriteria : ReportCriteriaBase
    {
        #region Public properties

        public Guid? LoginUserId { get; set; }
        public Guid? ApprovalUserId { get; set; }
        public int? LegacyLoginUserId { get; set; }
        public int? LegacyApprovalUserId { get; set; }
        public string ButtonName { get; set; }
        public string ButtonAction { get; set; }

        #endregion

        #region Read & Write Binary & Xml Methods

        protected override void Read(IReader reader)
        {
            // The base data precedes these fields in the stream, so this call must come first.
            base.Read(reader);
            // The nullable binary methods keep null distinct from Guid.Empty.
            this.LoginUserId = reader.ReadGuidNull();
            this.ApprovalUserId = reader.ReadGuidNull();
            this.LegacyLoginUserId = reader.ReadInt32Null();
            this.LegacyApprovalUserId = reader.ReadInt32Null();
            // The two strings are last, in the same order as Write.
            this.ButtonName = reader.ReadStringNull();
            this.ButtonAction = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuidNull(this.LoginUserId);
            writer.WriteGuidNull(this.ApprovalUserId);
            writer.WriteInt32Null(this.LegacyLoginUserId);
            writer.WriteInt32Null(this.LegacyApprovalUserId);
            writer.WriteStringNull(this.ButtonName);
            writer.WriteStringNull(this.ButtonAction);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // In XML a missing Guid is read as Guid.Empty and mapped back to null, which mirrors
            // how Write stores a null value.
            Guid loginUserId = reader.ReadGuid("LoginUserId", Guid.Empty);
            this.LoginUserId = loginUserId == Guid.Empty ? (Guid?)null : loginUserId;
            Guid approvalUserId = reader.ReadGuid("ApprovalUserId", Guid.Empty);
            this.ApprovalUserId = approvalUserId == Guid.Empty ? (Guid?)null : approvalUserId;
            // An explicit null fallback means a missing element clears the value instead of
            // keeping the old one.
            this.LegacyLoginUserId = reader.ReadInt32Null("LegacyLoginUserId", null);
            this.LegacyApprovalUserId = reader.ReadInt32Null("LegacyApprovalUserId", null);
            this.ButtonName = reader.ReadString("ButtonName", (string)null);
            this.ButtonAction = reader.ReadString("ButtonAction", (string)null);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // GetValueOrDefault turns null into Guid.Empty. That is also the default argument, and
            // Read maps it back to null.
            writer.WriteGuid("LoginUserId", this.LoginUserId.GetValueOrDefault(), Guid.Empty);
            writer.WriteGuid("ApprovalUserId", this.ApprovalUserId.GetValueOrDefault(), Guid.Empty);
            writer.WriteInt32Null("LegacyLoginUserId", this.LegacyLoginUserId, null);
            writer.WriteInt32Null("LegacyApprovalUserId", this.LegacyApprovalUserId, null);
            // The strings are written with no default argument, unlike the Guid and int fields
            // above.
            writer.WriteString("ButtonName", this.ButtonName);
            writer.WriteString("ButtonAction", this.ButtonAction);
        }

        #endregion
    }
}
