using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;

namespace Pos.Auditing
{
    /// <summary>
    /// One audit record sent to the service (AddAuditsRequest): where and by whom, when, and its
    /// details as "Name: Value" pairs joined by "; ".
    /// </summary>
    [Serializable]
    public abstract class Audit : ISerialize
    {
        public string Details { get; set; }
        public string Terminal { get; set; }
        public DateTime Time { get; set; }
        public string User { get; set; }

        public static string CreateDetails(IEnumerable<NameValuePair> details)
        {
            return string.Join("; ", details.Select(d => d.Name + ": " + d.Value));
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            Details = reader.ReadStringNull();
            Terminal = reader.ReadStringNull();
            Time = reader.ReadDateTime();
            User = reader.ReadStringNull();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteStringNull(Details);
            writer.WriteStringNull(Terminal);
            writer.WriteDateTime(Time);
            writer.WriteStringNull(User);
        }
    }
}
