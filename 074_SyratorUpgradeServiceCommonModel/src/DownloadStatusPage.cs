/*
 * One page of legacy download statuses plus the token for the next page; Statuses starts as an
 * empty list.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class DownloadStatusPage
    {
        public string PaginationToken { get; set; }
        public List<DownloadStatusLegacy> Statuses { get; set; } = new List<DownloadStatusLegacy>();
    }
}
