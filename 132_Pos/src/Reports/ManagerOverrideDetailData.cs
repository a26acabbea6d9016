/*
 * Carries a manager-override report: ReportData whose extra payload is a list of approval records.
 * Each record holds a location, a business date, the logged-in and approving users, the button and
 * action, the approval method and the approval time. The report writes its base fields and then
 * the list; the list writes an Int32 count and then each record through WriteObject. Each record
 * writes its eight fields in a fixed order that Read mirrors.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ManagerOverrideDetailData : ReportData
    {
        public ManagerOverrideDetails Details { get; set; }

        public ManagerOverrideDetailData()
        {
            Details = new ManagerOverrideDetails();
        }

        /// <summary>
        /// Uses the caller's list instance directly rather than copying it.
        /// </summary>
        public ManagerOverrideDetailData(ManagerOverrideDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<ManagerOverrideDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class ManagerOverrideDetail : ISerialize
    {
        public string LocationName { get; set; }
        public DateTime BusinessDate { get; set; }
        public string LoginUserName { get; set; }
        public string ApprovalUserName { get; set; }
        public string ButtonName { get; set; }
        public string ButtonAction { get; set; }
        public string ApprovalMethod { get; set; }
        /// <summary>
        /// ApprovalTime is a DateTimeOffset, so it keeps its UTC offset; BusinessDate is a plain
        /// DateTime.
        /// </summary>
        public DateTimeOffset ApprovalTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            BusinessDate = reader.ReadDateTime();
            LoginUserName = reader.ReadString();
            ApprovalUserName = reader.ReadString();
            ButtonName = reader.ReadString();
            ButtonAction = reader.ReadString();
            ApprovalMethod = reader.ReadString();
            ApprovalTime = reader.ReadDateTimeOffset();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteDateTime(BusinessDate);
            writer.WriteString(LoginUserName);
            writer.WriteString(ApprovalUserName);
            writer.WriteString(ButtonName);
            writer.WriteString(ButtonAction);
            writer.WriteString(ApprovalMethod);
            writer.WriteDateTimeOffset(ApprovalTime);
        }
    }

    public sealed class ManagerOverrideDetails : List<ManagerOverrideDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            // A negative count throws here; records read are appended to the list's existing
            // contents.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<ManagerOverrideDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
