/*
 * Reporting message contract extending ISerialize: settable title, body, location id and
 * timestamp, plus an IsValid check.
 */
using Syrator.Foundation;
using System;

namespace Pos.Messages
{
    public interface IReportingMessage : ISerialize
    {
        string Body { get; set; }
        Guid LocationId { get; set; }
        DateTime Timestamp { get; set; }
        string Title { get; set; }

        bool IsValid();
    }
}
