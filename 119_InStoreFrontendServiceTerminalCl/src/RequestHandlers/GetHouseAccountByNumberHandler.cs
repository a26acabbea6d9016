/*
 * Fetches a house account by its number and maps it to the POS HouseAccount. A failed 404 becomes
 * a reply built with no arguments rather than an exception.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Syrator.InStoreFrontendService.Contracts.HouseAccounts;
    using Client;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetHouseAccountByNumberHandler : TerminalRequestHandler<GetHouseAccountByNumberRequest, GetHouseAccountByNumberReply>
    {
         public GetHouseAccountByNumberHandler(TerminalRequestHandlerArgs<GetHouseAccountByNumberRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // The account number is placed in the path as it is, so its characters reach the URL
            // unescaped.
            return GetLocationResource($"houseAccounts/{Request.AccountNumber}");
        }

        protected override GetHouseAccountByNumberReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // Data is converted to the contract HouseAccount first, and Mapper then produces the
            // POS type passed to the reply.
            HouseAccount houseAccount = ResponseEnvelope.Data.ToObject<HouseAccount>();
            return new GetHouseAccountByNumberReply(Mapper.Map<Pos.HouseAccount>(houseAccount));
        }

        protected override GetHouseAccountByNumberReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetHouseAccountByNumberReply();
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
