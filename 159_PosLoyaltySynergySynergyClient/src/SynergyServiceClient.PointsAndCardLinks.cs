/*
 * Exposes the points and card-link operations of the Synergy SOAP service through a WCF ClientBase
 * proxy. Each public overload copies its loose arguments one-to-one into a new request object,
 * then calls the request-taking member through a cast to SynergyService. The explicit
 * implementations of those members forward to base.Channel, the channel that ClientBase builds.
 * Synchronous overloads unwrap the response and return only its result string. Asynchronous
 * overloads hand back the channel's Task of the whole response without awaiting it. No argument is
 * checked or transformed here.
 */
namespace Pos.Loyalty.Synergy.SynergyClient
{
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading.Tasks;

    public partial class SynergyServiceClient : ClientBase<SynergyService>, SynergyService
    {
        /// <summary>
        /// Blocks until the service answers, then passes back only the DeductPointsBatchResult
        /// member of the response.
        /// </summary>
        public string DeductPointsBatch(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            // A new request is built on every call, so concurrent calls never share one.
            // Parameters map to properties of the same name with no validation; a NumPoints of 0
            // or a negative value is copied unchanged.
            DeductPointsBatchRequest inValue = new DeductPointsBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The request-taking members are implemented explicitly, so they are reachable only
            // through the interface type, which is why this cast is needed.
            DeductPointsBatchResponse retVal = ((SynergyService)(this)).DeductPointsBatch(inValue);
            // If the channel returns a null response, this line throws NullReferenceException. A
            // service fault surfaces as an exception from the previous line, because nothing here
            // catches it.
            return retVal.DeductPointsBatchResult;
        }

        /// <summary>
        /// EditorBrowsable Advanced keeps this explicit member out of default IntelliSense lists,
        /// which points callers toward the argument-list overloads.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeductPointsBatchResponse> SynergyService.DeductPointsBatchAsync(DeductPointsBatchRequest request)
        {
            // Returns the channel's task directly, so completion, result or fault is seen only by
            // whoever awaits it.
            return base.Channel.DeductPointsBatchAsync(request);
        }

        /// <summary>
        /// Unlike the synchronous form, this returns the full DeductPointsBatchResponse inside a
        /// Task, and the caller reads DeductPointsBatchResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<DeductPointsBatchResponse> DeductPointsBatchAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            DeductPointsBatchRequest inValue = new DeductPointsBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Nothing is awaited here. The method returns as soon as the channel hands back its
            // Task, and awaiting it is left to the caller.
            return ((SynergyService)(this)).DeductPointsBatchAsync(inValue);
        }

        /// <summary>
        /// This is the forwarding member used by the AddPoints overload below, and it adds nothing
        /// to the channel call.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        AddPointsResponse SynergyService.AddPoints(AddPointsRequest request)
        {
            return base.Channel.AddPoints(request);
        }

        /// <summary>
        /// SurveyFlag is the one input this overload sends that DeductPointsBatch does not. The
        /// returned string is AddPointsResult taken from the response.
        /// </summary>
        public string AddPoints(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat)
        {
            AddPointsRequest inValue = new AddPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            // Goes through the explicit AddPoints member above, which passes the request unchanged
            // to base.Channel.
            AddPointsResponse retVal = ((SynergyService)(this)).AddPoints(inValue);
            return retVal.AddPointsResult;
        }

        /// <summary>
        /// The async counterpart of the forwarding member returns the channel's Task with no
        /// continuation attached.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsResponse> SynergyService.AddPointsAsync(AddPointsRequest request)
        {
            return base.Channel.AddPointsAsync(request);
        }

        /// <summary>
        /// Uses the same argument-to-request mapping as AddPoints, but the caller receives
        /// Task&lt;AddPointsResponse&gt; and must unwrap AddPointsResult itself.
        /// </summary>
        public System.Threading.Tasks.Task<AddPointsResponse> AddPointsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat)
        {
            AddPointsRequest inValue = new AddPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).AddPointsAsync(inValue);
        }

        /// <summary>
        /// Forwards the referral variant of adding points to the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        AddPointsWithReferralResponse SynergyService.AddPointsWithReferral(AddPointsWithReferralRequest request)
        {
            return base.Channel.AddPointsWithReferral(request);
        }

        /// <summary>
        /// Matches AddPoints except for ReferralNumber, which is copied verbatim. A null or empty
        /// ReferralNumber is not rejected here.
        /// </summary>
        public string AddPointsWithReferral(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, string ReferralNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat)
        {
            AddPointsWithReferralRequest inValue = new AddPointsWithReferralRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.ReferralNumber = ReferralNumber;
            inValue.AccountType = AccountType;
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            // The result string is AddPointsWithReferralResult, and the response object itself is
            // discarded.
            AddPointsWithReferralResponse retVal = ((SynergyService)(this)).AddPointsWithReferral(inValue);
            return retVal.AddPointsWithReferralResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsWithReferralResponse> SynergyService.AddPointsWithReferralAsync(AddPointsWithReferralRequest request)
        {
            return base.Channel.AddPointsWithReferralAsync(request);
        }

        /// <summary>
        /// The async twin of the referral overload returns the whole AddPointsWithReferralResponse
        /// through the Task.
        /// </summary>
        public System.Threading.Tasks.Task<AddPointsWithReferralResponse> AddPointsWithReferralAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, string ReferralNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat)
        {
            AddPointsWithReferralRequest inValue = new AddPointsWithReferralRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.ReferralNumber = ReferralNumber;
            inValue.AccountType = AccountType;
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).AddPointsWithReferralAsync(inValue);
        }

        /// <summary>
        /// Forwards to the channel the link request that carries both a source card type and a
        /// linked card type.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        WOMLinkCardsAllTypesResponse SynergyService.WOMLinkCardsAllTypes(WOMLinkCardsAllTypesRequest request)
        {
            return base.Channel.WOMLinkCardsAllTypes(request);
        }

        /// <summary>
        /// Of the three link overloads in this file, only this one takes SourceCardType (an
        /// AccountType) and LinkedCardType (PhoneNumber or CardNumber). Both are copied into the
        /// request unchanged.
        /// </summary>
        public string WOMLinkCardsAllTypes(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, AccountType SourceCardType, LinkedCardType LinkedCardType, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsAllTypesRequest inValue = new WOMLinkCardsAllTypesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.SourceCardType = SourceCardType;
            inValue.LinkedCardType = LinkedCardType;
            inValue.CardAction = CardAction;
            // The list goes out as one string and is not split, trimmed or deduplicated, so "111,
            // 222,111" reaches the service exactly as written.
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            WOMLinkCardsAllTypesResponse retVal = ((SynergyService)(this)).WOMLinkCardsAllTypes(inValue);
            return retVal.WOMLinkCardsAllTypesResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMLinkCardsAllTypesResponse> SynergyService.WOMLinkCardsAllTypesAsync(WOMLinkCardsAllTypesRequest request)
        {
            return base.Channel.WOMLinkCardsAllTypesAsync(request);
        }

        /// <summary>
        /// Returns Task&lt;WOMLinkCardsAllTypesResponse&gt;. The caller awaits it and reads
        /// WOMLinkCardsAllTypesResult.
        /// </summary>
        public System.Threading.Tasks.Task<WOMLinkCardsAllTypesResponse> WOMLinkCardsAllTypesAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, AccountType SourceCardType, LinkedCardType LinkedCardType, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsAllTypesRequest inValue = new WOMLinkCardsAllTypesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.SourceCardType = SourceCardType;
            inValue.LinkedCardType = LinkedCardType;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).WOMLinkCardsAllTypesAsync(inValue);
        }

        /// <summary>
        /// Forwarding member for the VT link operation.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        WOMLinkCardsVTResponse SynergyService.WOMLinkCardsVT(WOMLinkCardsVTRequest request)
        {
            return base.Channel.WOMLinkCardsVT(request);
        }

        /// <summary>
        /// Takes the same inputs as WOMLinkCards, yet uses a distinct request type and service
        /// operation. The reply string comes from WOMLinkCardsVTResult.
        /// </summary>
        public string WOMLinkCardsVT(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsVTRequest inValue = new WOMLinkCardsVTRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            WOMLinkCardsVTResponse retVal = ((SynergyService)(this)).WOMLinkCardsVT(inValue);
            return retVal.WOMLinkCardsVTResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMLinkCardsVTResponse> SynergyService.WOMLinkCardsVTAsync(WOMLinkCardsVTRequest request)
        {
            return base.Channel.WOMLinkCardsVTAsync(request);
        }

        /// <summary>
        /// The async form of WOMLinkCardsVT does not await or unwrap anything.
        /// </summary>
        public System.Threading.Tasks.Task<WOMLinkCardsVTResponse> WOMLinkCardsVTAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsVTRequest inValue = new WOMLinkCardsVTRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).WOMLinkCardsVTAsync(inValue);
        }

        /// <summary>
        /// Like the other forwarding members, this passes the request untouched to base.Channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        WOMLinkCardsResponse SynergyService.WOMLinkCards(WOMLinkCardsRequest request)
        {
            return base.Channel.WOMLinkCards(request);
        }

        /// <summary>
        /// Takes no card-type arguments, unlike WOMLinkCardsAllTypes. Otherwise it is built and
        /// unwrapped like the other synchronous wrappers.
        /// </summary>
        public string WOMLinkCards(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsRequest inValue = new WOMLinkCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            // Any exception from the channel, such as a service fault or a communication failure,
            // propagates to the caller, because nothing handles it here.
            WOMLinkCardsResponse retVal = ((SynergyService)(this)).WOMLinkCards(inValue);
            return retVal.WOMLinkCardsResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMLinkCardsResponse> SynergyService.WOMLinkCardsAsync(WOMLinkCardsRequest request)
        {
            return base.Channel.WOMLinkCardsAsync(request);
        }

        /// <summary>
        /// Returns the Task of the whole WOMLinkCardsResponse, and reading WOMLinkCardsResult is
        /// left to the awaiting caller.
        /// </summary>
        public System.Threading.Tasks.Task<WOMLinkCardsResponse> WOMLinkCardsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, CardAction CardAction, string CommaSeparatedCardsToLink, ResponseFormat ResponseFormat)
        {
            WOMLinkCardsRequest inValue = new WOMLinkCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            inValue.ResponseFormat = ResponseFormat;
            // The cast reaches the explicit WOMLinkCardsAsync member above, which hands the
            // request to the channel.
            return ((SynergyService)(this)).WOMLinkCardsAsync(inValue);
        }
    }
}
