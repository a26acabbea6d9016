/*
 * Message with employee and location ids, a LoginType, a raw byte array, a DateTimeOffset
 * timestamp and a nullable consent date.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.EmployeeData;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class SetLoginCommand
    {
        public DateTime? ConsentDate { get; set; }
        /// <summary>
        /// Opaque bytes with no length or format checks, null when unset.
        /// </summary>
        public byte[] Data { get; set; }
        public int EmployeeId { get; set; }
        public Guid LocationId { get; set; }
        public LoginType LoginType { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
