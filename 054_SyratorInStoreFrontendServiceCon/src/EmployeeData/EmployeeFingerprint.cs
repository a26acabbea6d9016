/*
 * Pairs an optional consent date with a fingerprint string; both may be null.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;

    public class EmployeeFingerprint
    {
        public DateTime? ConsentDate { get; set; }

        public string Fingerprint { get; set; }
    }
}
