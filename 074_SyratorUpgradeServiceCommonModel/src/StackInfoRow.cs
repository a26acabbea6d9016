/*
 * One stack's URL, status, version and check and upgrade times, stored as DateTime.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class StackInfoRow
    {
        public string SystemId { get; set; }
        public string Url { get; set; }
        public DateTime LastChecked { get; set; }
        public string Status { get; set; }
        public string Version { get; set; }
        public DateTime UpgradeDate { get; set; }
    }
}
