/*
 * One page of maintenance service statuses plus the token for the next page; Statuses starts as an
 * empty list.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class MaintenanceServiceStatusPage
    {
        public string PaginationToken { get; set; }
        public List<MaintenanceServiceStatus> Statuses { get; set; } = new List<MaintenanceServiceStatus>();
    }
}
