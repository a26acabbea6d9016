/*
 * Holds encrypted data for one location and business date, along with its IV and key carried as
 * strings.
 */
using System;

namespace Syrator.SDFMaintenanceUtility.Common.Models
{
    public class EncryptedPayload
    {
        public DateTime BusinessDate { get; set; }
        public string Iv { get; set; }
        public string Key { get; set; }
        public Guid LocationId { get; set; }
        public string Payload { get; set; }
    }
}
