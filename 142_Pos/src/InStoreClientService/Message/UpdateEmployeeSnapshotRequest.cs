using System;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks the in-store service to bring the employee snapshot up to date, for one business date
    /// when it is set.
    /// </summary>
    public class UpdateEmployeeSnapshotRequest : RequestBase
    {
        public UpdateEmployeeSnapshotRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public UpdateEmployeeSnapshotRequest(DateTime? businessDate)
        {
            // When this is null, the snapshot is not limited to a business date.
            this.BusinessDate = businessDate;
        }

        public new DateTime? BusinessDate { get; set; }
    }
}
