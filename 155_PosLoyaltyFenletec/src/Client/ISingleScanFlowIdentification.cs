/*
 * Marks a type that carries a single-scan token string.
 */
namespace Pos.Loyalty.Fenletec.Client
{
    public interface ISingleScanFlowIdentification
    {
        string SingleScanToken { get; set; }
    }
}
