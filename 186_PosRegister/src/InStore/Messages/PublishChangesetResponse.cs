using System;
using System.Collections.Generic;

namespace Pos.InStore.Messages
{
    /// <summary>
    /// The register's reply to a changeset publish request: a result code (101 to 104 name the
    /// publish errors), a message, and what could not be applied or validated.
    /// </summary>
    public class PublishChangesetResponse
    {
        public List<ChangesetApplyError> ApplyErrors { get; set; } = new List<ChangesetApplyError>();
        public Guid LocationId { get; set; }
        public string Message { get; set; }
        public int ResultCode { get; set; }
        public List<string> ValidationErrors { get; set; } = new List<string>();
        public List<string> ValidationWarnings { get; set; } = new List<string>();
    }
}
