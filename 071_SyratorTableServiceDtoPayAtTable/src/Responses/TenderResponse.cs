/*
 * Pairs the TenderRequest it answers with a success flag and error message; the request is fixed
 * at construction.
 */
using Syrator.TableService.Dto.PayAtTable.Requests;

namespace Syrator.TableService.Dto.PayAtTable.Responses
{
    public class TenderResponse
    {
        public TenderResponse(TenderRequest request)
        {
            Request = request;
        }

        public TenderRequest Request { get; }

        public bool Successful { get; set; }

        public string ErrorMessage { get; set; }
    }
}
