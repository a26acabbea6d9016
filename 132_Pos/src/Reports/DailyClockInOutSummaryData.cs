/*
 * Holds a daily clock-in/out report as a tree: the report carries a list of jobs, each job carries
 * a list of employee entries, and each entry carries a list of shift rows. Every level serializes
 * itself through IReader and IWriter, and parents hand their children to ReadObject and
 * WriteObject, so one Write call on the report walks the whole tree. The three list types share
 * one layout: an Int32 count followed by that many child objects. The stream holds no field names,
 * so each Read must take fields in exactly the order the matching Write emits them.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyClockInOutSummaryData : ReportData
    {
        public JobDetails Jobs { get; set; }

        /// <summary>
        /// Starts with an empty job list, so callers can add jobs without a null check.
        /// </summary>
        public DailyClockInOutSummaryData()
        {
            Jobs = new JobDetails();
        }

        /// <summary>
        /// Keeps the passed list itself, not a copy, so later changes by the caller show up in the
        /// report.
        /// </summary>
        public DailyClockInOutSummaryData(JobDetails jobs)
        {
            Jobs = jobs;
        }

        protected override void Read(IReader reader)
        {
            // Base fields come first in the stream, and Write emits them in the same order.
            base.Read(reader);

            Jobs = reader.ReadObject<JobDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Jobs);
        }

    }

    [XmlSerializeIgnore]
    public class JobDetail : ISerialize
    {
        public JobDetail()
        {
            // Details starts as an empty list, so a new job can take entries at once; Read later
            // replaces it with the list from the stream.
            Details = new DailyClockInOutDetails();
        }

        public int JobId { get; set; }
        public string JobName { get; set; }
        public string GroupName { get; set; }

        public DailyClockInOutDetails Details { get; set; }

        void ISerialize.Read(IReader reader)
        {
            JobId = reader.ReadInt32();
            JobName = reader.ReadString();
            GroupName = reader.ReadString();
            Details = reader.ReadObject<DailyClockInOutDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(JobId);
            writer.WriteString(JobName);
            writer.WriteString(GroupName);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class JobDetails : List<JobDetail>, ISerialize
    {
        /// <summary>
        /// Returns the first job whose JobId matches, or null when none does; if ids repeat, the
        /// later jobs with that id are never found.
        /// </summary>
        public JobDetail GetJobDetail(int jobId)
        {
            foreach (var jobDetail in this)
            {
                if (jobDetail.JobId == jobId)
                {
                    return jobDetail;
                }
            }

            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            // Setting Capacity below the current Count, or to a negative count, throws, so Read
            // expects an empty list; jobs read are appended to whatever the list already holds.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var jobDetail = reader.ReadObject<JobDetail>();
                Add(jobDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var jobDetail in this)
            {
                writer.WriteObject(jobDetail);
            }
        }
    }

    [XmlSerializeIgnore]
    public class DailyClockInOutDetail : ISerialize
    {
        public string EmployeeName { get; set; }
        public ShiftDetails ShiftDetails { get; set; }
        /// <summary>
        /// ShiftTotal is neither written nor read, so after a round trip it holds 0.
        /// </summary>
        public double ShiftTotal { get; set; }

        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            ShiftDetails = reader.ReadObject<ShiftDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteObject(ShiftDetails);
        }
    }

    [XmlSerializeIgnore]
    public sealed class DailyClockInOutDetails : List<DailyClockInOutDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<DailyClockInOutDetail>();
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

    [XmlSerializeIgnore]
    public class ShiftDetail : ISerialize
    {
        public DateTime StartTime { get; set; }
        public string EndTime { get; set; }
        public string ShiftItemName { get; set; }
        public double Time { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Reads start time, end time, item name and then Time as a double, the order Write
            // uses; EndTime is a string while StartTime is a DateTime, so they go through
            // different calls.
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadString();
            ShiftItemName = reader.ReadString();
            Time = reader.ReadDouble();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(StartTime);
            writer.WriteString(EndTime);
            writer.WriteString(ShiftItemName);
            writer.WriteDouble(Time);
        }
    }

    [XmlSerializeIgnore]
    public sealed class ShiftDetails : List<ShiftDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<ShiftDetail>();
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
