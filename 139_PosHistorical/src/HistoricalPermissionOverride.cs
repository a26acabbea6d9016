/*
 * Records one permission override at a location on a business date. It captures who was logged in,
 * who approved, the button and action involved, and how and when the approval was given.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalPermissionOverride : ISerialize
    {
        public Guid Id { get; set; }
        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }
        /// <summary>
        /// Each user is kept both as a legacy int id and as a Guid, and both forms are serialized.
        /// </summary>
        public int LegacyLoginUserId { get; set; }
        public Guid LoginUserId { get; set; }
        public int LegacyApprovalUserId { get; set; }
        public Guid ApprovalUserId { get; set; }

        public string ButtonName { get; set; }
        public string ButtonAction { get; set; }
        public string ApprovalMethod { get; set; }
        /// <summary>
        /// ApprovalTime keeps its offset through the DateTimeOffset calls, while BusinessDate uses
        /// the plain DateTime calls.
        /// </summary>
        public DateTimeOffset ApprovalTime { get; set; }

        /// <summary>
        /// Read mirrors Write field for field. The three strings use the plain string calls rather
        /// than the null-aware ones used elsewhere.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadGuid();
            LocationId = reader.ReadGuid();
            BusinessDate = reader.ReadDateTime();
            LegacyLoginUserId = reader.ReadInt32();
            LoginUserId = reader.ReadGuid();
            LegacyApprovalUserId = reader.ReadInt32();
            ApprovalUserId = reader.ReadGuid();
            ButtonName = reader.ReadString();
            ButtonAction = reader.ReadString();
            ApprovalMethod = reader.ReadString();
            ApprovalTime = reader.ReadDateTimeOffset();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(Id);
            writer.WriteGuid(LocationId);
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt32(LegacyLoginUserId);
            writer.WriteGuid(LoginUserId);
            writer.WriteInt32(LegacyApprovalUserId);
            writer.WriteGuid(ApprovalUserId);
            writer.WriteString(ButtonName);
            writer.WriteString(ButtonAction);
            writer.WriteString(ApprovalMethod);
            writer.WriteDateTimeOffset(ApprovalTime);
        }
    }
}
