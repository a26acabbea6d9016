using System;

namespace Pos.Auditing
{
    /// <summary>
    /// A security event's audit record (AddAuditsRequest's third kind); it carries only the
    /// common audit fields.
    /// </summary>
    [Serializable]
    public class SecurityAudit : Audit
    {
    }
}
