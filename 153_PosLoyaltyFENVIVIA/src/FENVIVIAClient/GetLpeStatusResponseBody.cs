/*
 * Data contract body of the GetLpeStatus answer; its single string result is left out of
 * serialization when null.
 */
namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
    public class GetLpeStatusResponseBody
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string GetLpeStatusResult;
    }
}
