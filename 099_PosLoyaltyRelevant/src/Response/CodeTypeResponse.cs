/*
 * Code lookup result; the provider routes scanned codes by CodeType.
 */
namespace Pos.Loyalty.Relevant.Response
{
    public class CodeTypeResponse
    {
        public int Confirm { get; set; }
        public int ResponseCode { get; set; }
        public int CodeType { get; set; }
    }
}
