/*
 * Holds a patch's reversion result. IsReverted and IsReversionImmediate are nullable so an update
 * can leave them unset, but the parameterised constructor always sets both.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class PatchReversionStatusUpdate
    {
        public bool Status { get; set; }
        public bool? IsReverted { get; set; }
        public bool? IsReversionImmediate { get; set; }

        public PatchReversionStatusUpdate()
        {
        }

        public PatchReversionStatusUpdate(bool status, bool isReverted, bool isReversionImmediate)
        {
            Status = status;
            IsReverted = isReverted;
            IsReversionImmediate = isReversionImmediate;
        }
    }
}
