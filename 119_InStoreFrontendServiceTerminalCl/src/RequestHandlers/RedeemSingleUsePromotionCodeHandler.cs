/*
 * Redeems a single-use promotion code with a POST and turns failures into typed exceptions. After
 * a 404 check, the envelope's result code is examined. For an already-redeemed code, the message
 * text is parsed for the place and date of the earlier redemption, with a fallback to a plain
 * exception whenever parsing fails.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using System.Net;
    using System.Text.RegularExpressions;
    using Syrator.InStoreFrontendService.Contracts.SingleUsePromotions;
    using global::InStoreFrontendService.Client;
    using Microsoft.Extensions.Logging;
    using Pos.Groups;
    using Pos.InStoreClientService.Message;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class RedeemSingleUsePromotionCodeHandler : VoidRequestHandler<RedeemSingleUsePromotionCodeRequest>
    {
        public RedeemSingleUsePromotionCodeHandler(TerminalRequestHandlerArgs<RedeemSingleUsePromotionCodeRequest> args) : base(args, Method.POST) { }

        protected override object GetBody()
        {
            return Mapper.Map<SingleUsePromotionCodeRedemption>(Request);
        }

        protected override string GetResource()
        {
            return GetLocationResource("singleUsePromotions/redeem");
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // This check runs before parsing, so a 404 body is never read as an envelope and gives
            // "Resource not found.".
            if(restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                throw CreateException("Resource not found.");
            }

            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            switch(ResponseEnvelope.ResultCode)
            {
                case RedeemSingleUsePromotionCodeResultCode.SingleUsePromotionCodeAlreadyRedeemed:
                    // The envelope's Message, not the result code, supplies the location and date
                    // passed into the exception.
                    throw SetExceptionData(CreateAlreadyRedeemedException(ResponseEnvelope.Message));
                case RedeemSingleUsePromotionCodeResultCode.SingleUsePromotionCodeNotFound:
                    throw SetExceptionData(new SingleUsePromotionCodeNotFoundException());
            }

            // This is reached only when the result code matched neither case; every path of this
            // method throws.
            if(restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }

            throw CreateException("Unrecognized error response.");
        }

        /// <summary>
        /// Parse the already redeemed message and create an exception object.  Fall back to a generic exception if parsing fails.
        /// </summary>
        /// <param name="message">The text message from the response.</param>
        /// <returns>The exception to throw.</returns>
        private SingleUsePromotionCodeAlreadyRedeemedException CreateAlreadyRedeemedException(string message)
        {
            try
            {
                // Group 1 is greedy, so a location containing " on " still matches up to the last
                // " on " that is followed by the date. Group 2 takes one or two digits, one or two
                // digits and a four-digit year. The pattern is not anchored, so it can sit
                // anywhere in the message.
                const string regularExpressionString = @"Promotion code already redeemed at (.+) on (\d{1,2}/\d{1,2}/\d{4})";

                Match regularExpressionMatch = Regex.Match(message, regularExpressionString);
                
                if(regularExpressionMatch.Success)
                {
                    string locationName = regularExpressionMatch.Groups[1].Value;
                    DateTime redemptionDate;
                    // TryParse uses the current culture, so that culture decides whether the first
                    // number is read as the month or the day. A 13 in the month position fails and
                    // leads to the plain exception.
                    if(DateTime.TryParse(regularExpressionMatch.Groups[2].Value, out redemptionDate))
                    {
                        return new SingleUsePromotionCodeAlreadyRedeemedException(locationName, redemptionDate);
                    }
                    else
                    {
                        Logger.LogError("Failed to parse response when creating SingleUsePromotionCodeAlreadyRedeemedException. " + message);
                        return new SingleUsePromotionCodeAlreadyRedeemedException();
                    }
                }
                else
                {
                    Logger.LogError("Failed to parse response when creating SingleUsePromotionCodeAlreadyRedeemedException. " + message);
                    return new SingleUsePromotionCodeAlreadyRedeemedException();
                }
            }
            catch(Exception exception)
            {
                // A null message makes Regex.Match throw, which lands here and still yields the
                // plain exception, so the caller always gets an already-redeemed exception.
                Logger.LogError(exception, "Failed to parse response when creating SingleUsePromotionCodeAlreadyRedeemedException. " + message);
                return new SingleUsePromotionCodeAlreadyRedeemedException();
            }
        }
    }
}
