/*
 * Holds a patch status and its detail text for one terminal; Status may be null.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class PatchStatusUpdate
    {
        public PatchStatusType? Status { get; set; }
        public string Details { get; set; }

        public PatchStatusUpdate()
        {
        }

        public PatchStatusUpdate(PatchStatusType? status, string details)
        {
            Status = status;
            Details = details;
        }
    }
}
