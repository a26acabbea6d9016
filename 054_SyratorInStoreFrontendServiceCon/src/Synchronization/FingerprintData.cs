/*
 * Carries one employee's fingerprint bytes with their last modification time.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
    public class FingerprintData
    {
        public byte[] Data { get; set; }
        public int EmployeeId { get; set; }
        public DateTimeOffset ModifiedTime { get; set; }

        public FingerprintData()
        {
            // Starts as an empty array, so Data is not null before anything is assigned.
            Data = new byte[0];
        }
    }
}
