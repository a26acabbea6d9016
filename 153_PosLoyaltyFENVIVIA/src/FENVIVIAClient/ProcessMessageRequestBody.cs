/*
 * Data contract body carrying the XML message string sent to ProcessMessage; a null message is
 * left out of the serialized body.
 */
namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
    public class ProcessMessageRequestBody
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string message;
    }
}
