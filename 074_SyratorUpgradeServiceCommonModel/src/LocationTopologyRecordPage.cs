/*
 * One page of location topology records plus the token for the next page; Records starts as an
 * empty list.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class LocationTopologyRecordPage
    {
        public string PaginationToken { get; set; }
        public List<LocationTopologyRecord> Records { get; set; } = new List<LocationTopologyRecord>();
    }
}
