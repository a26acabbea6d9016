using System;

namespace Pos.Auditing
{
    /// <summary>
    /// A security audit record (AddAuditsRequest's third kind): what Audit holds, nothing more.
    /// </summary>
    [Serializable]
    public class SecurityAudit : Audit
    {
    }
}
