/*
 * Holds the R007 and R008 response groups, which ResponseBase fills while parsing a response.
 */
namespace Syrator.Payment.Vantiv.Vantiv610.Response
{
    public class ResponseGroupData
    {
        public AdditonalAmounts AdditonalAmounts { get; internal set; }
        public string OriginalAuthorizationRetrievalReferenceNumber { get; internal set; }
    }
}
