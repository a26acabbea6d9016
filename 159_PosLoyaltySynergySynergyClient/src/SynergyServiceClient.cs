/*
 * Gives callers a WCF proxy for the SynergyService contract by deriving from ClientBase and
 * implementing that contract. Operations come in two layers: explicit interface members that take
 * a request message object and hand it straight to base.Channel, and public overloads that take
 * the message fields as separate arguments. Those overloads copy the arguments into a new request
 * and call the explicit member through a cast of this to SynergyService. The synchronous public
 * overloads unwrap the response and return its string result, while the public async overloads
 * return the Task of the whole response message. The only state these methods touch is the channel
 * held by ClientBase; no fields are declared in this part of the partial class.
 */
namespace Pos.Loyalty.Synergy.SynergyClient
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService
    {
        /// <summary>
        /// Explicit implementation of the contract's synchronous balance-inquiry operation,
        /// reachable only through a SynergyService-typed reference; EditorBrowsable Advanced keeps
        /// it out of default IntelliSense lists, so callers normally see the flattened overload
        /// instead.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        BalanceInquiryNewSwitchResponse SynergyService.BalanceInquiryNewSwitch(BalanceInquiryNewSwitchRequest request)
        {
            // base.Channel is the contract-typed channel that ClientBase keeps for this proxy. The
            // request object is passed through untouched, so serialisation, transport and any
            // fault or communication exception all happen inside that call and reach the caller
            // with no handling here.
            return base.Channel.BalanceInquiryNewSwitch(request);
        }

        /// <summary>
        /// Flattened overload: takes the request fields as nine separate arguments, packs them into
        /// a BalanceInquiryNewSwitchRequest, makes the call synchronously and returns only the
        /// string result rather than the response wrapper.
        /// </summary>
        public string BalanceInquiryNewSwitch(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            // A fresh request object is built on every call, so repeated or concurrent calls never
            // share argument values through it.
            BalanceInquiryNewSwitchRequest inValue = new BalanceInquiryNewSwitchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // NumPoints is copied as a decimal with no rounding or range check; for example 12.75
            // goes into the request as 12.75, and zero or a negative value is passed along
            // unchanged.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The cast to SynergyService is needed because the explicit implementation has no
            // public name on the class; calling this.BalanceInquiryNewSwitch(inValue) directly
            // would not compile, since the only public overload of that name takes nine arguments.
            BalanceInquiryNewSwitchResponse retVal = ((SynergyService)(this)).BalanceInquiryNewSwitch(inValue);
            // Only BalanceInquiryNewSwitchResult is returned. Reading it dereferences retVal, so a
            // null response would surface here as a NullReferenceException rather than as a null
            // string.
            return retVal.BalanceInquiryNewSwitchResult;
        }

        /// <summary>
        /// Asynchronous counterpart of the explicit member above; like it, it only forwards the
        /// request message to the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<BalanceInquiryNewSwitchResponse> SynergyService.BalanceInquiryNewSwitchAsync(BalanceInquiryNewSwitchRequest request)
        {
            // The channel's Task is returned as is, without await, so completion and faults are
            // observed entirely through that Task by the caller.
            return base.Channel.BalanceInquiryNewSwitchAsync(request);
        }

        /// <summary>
        /// Unlike the synchronous overload, this returns the Task of the whole response message,
        /// not the string; callers must await it and read BalanceInquiryNewSwitchResult themselves.
        /// </summary>
        public Task<BalanceInquiryNewSwitchResponse> BalanceInquiryNewSwitchAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            BalanceInquiryNewSwitchRequest inValue = new BalanceInquiryNewSwitchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Because this method is not marked async and returns the task directly, an exception
            // thrown while the channel is being reached or the call is being started reaches the
            // caller at invocation time instead of being stored in the returned Task.
            return ((SynergyService)(this)).BalanceInquiryNewSwitchAsync(inValue);
        }

        /// <summary>
        /// Explicit synchronous merge operation; forwards the MergeClientsRequest unchanged to the
        /// channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        MergeClientsResponse SynergyService.MergeClients(MergeClientsRequest request)
        {
            return base.Channel.MergeClients(request);
        }

        /// <summary>
        /// Takes two client identifiers, each paired with its own account type: FromClient goes
        /// with AccountType1 and NewClient with AccountType2. Swapping either the identifiers or
        /// the types sends a different pairing to the service.
        /// </summary>
        public string MergeClients(UserCredentials UserCredentials, string MerchantLorsaVexID, string FromClient, AccountType AccountType1, string NewClient, AccountType AccountType2, bool TransferRegInfo, CardAction CardAction, ResponseFormat ResponseFormat)
        {
            MergeClientsRequest inValue = new MergeClientsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.FromClient = FromClient;
            // AccountType1 and AccountType2 are separate values with no check that they differ;
            // passing the same value for both is accepted here.
            inValue.AccountType1 = AccountType1;
            inValue.NewClient = NewClient;
            inValue.AccountType2 = AccountType2;
            // TransferRegInfo is a plain bool copied as given; this method adds no default or
            // condition around it.
            inValue.TransferRegInfo = TransferRegInfo;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            // Same cast-through-the-interface step as the balance inquiry: the explicit member is
            // the only path from these flattened arguments to base.Channel.
            MergeClientsResponse retVal = ((SynergyService)(this)).MergeClients(inValue);
            // The string MergeClientsResult is the whole return value; the MergeClientsResponse
            // wrapper itself is not handed back.
            return retVal.MergeClientsResult;
        }

        /// <summary>
        /// Async explicit merge member; returns the channel's Task unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<MergeClientsResponse> SynergyService.MergeClientsAsync(MergeClientsRequest request)
        {
            return base.Channel.MergeClientsAsync(request);
        }

        /// <summary>
        /// Builds the same MergeClientsRequest as the synchronous overload but hands back the Task
        /// of the full response, so the caller unwraps MergeClientsResult after awaiting.
        /// </summary>
        public Task<MergeClientsResponse> MergeClientsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string FromClient, AccountType AccountType1, string NewClient, AccountType AccountType2, bool TransferRegInfo, CardAction CardAction, ResponseFormat ResponseFormat)
        {
            MergeClientsRequest inValue = new MergeClientsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.FromClient = FromClient;
            inValue.AccountType1 = AccountType1;
            inValue.NewClient = NewClient;
            inValue.AccountType2 = AccountType2;
            inValue.TransferRegInfo = TransferRegInfo;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            // Returned without await; a fault reported by the service shows up when the caller
            // awaits this Task.
            return ((SynergyService)(this)).MergeClientsAsync(inValue);
        }

        /// <summary>
        /// Explicit batch balance-inquiry member. Although its fields match the NewSwitch variant,
        /// it uses its own request type and calls a different channel method.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        BalanceInquiryBatchResponse SynergyService.BalanceInquiryBatch(BalanceInquiryBatchRequest request)
        {
            return base.Channel.BalanceInquiryBatch(request);
        }

        /// <summary>
        /// Same nine parameters, in the same order, as BalanceInquiryNewSwitch. Only the request
        /// and response types and the channel method differ, so a caller can move between the two
        /// by changing the method name alone.
        /// </summary>
        public string BalanceInquiryBatch(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            BalanceInquiryBatchRequest inValue = new BalanceInquiryBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Routes through the explicit BalanceInquiryBatch member, which is the step that
            // actually reaches base.Channel.
            BalanceInquiryBatchResponse retVal = ((SynergyService)(this)).BalanceInquiryBatch(inValue);
            return retVal.BalanceInquiryBatchResult;
        }

        /// <summary>
        /// Async explicit batch member, forwarding to the channel's async method.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<BalanceInquiryBatchResponse> SynergyService.BalanceInquiryBatchAsync(BalanceInquiryBatchRequest request)
        {
            return base.Channel.BalanceInquiryBatchAsync(request);
        }

        /// <summary>
        /// Returns Task&lt;BalanceInquiryBatchResponse&gt;; awaiting it and reading
        /// BalanceInquiryBatchResult yields the string that the synchronous overload returns
        /// directly.
        /// </summary>
        public Task<BalanceInquiryBatchResponse> BalanceInquiryBatchAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            BalanceInquiryBatchRequest inValue = new BalanceInquiryBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).BalanceInquiryBatchAsync(inValue);
        }

        /// <summary>
        /// Explicit member for the contract operation named Void; C# accepts that name because it
        /// is an ordinary identifier, not the lowercase void keyword.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        VoidResponse SynergyService.Void(VoidRequest request)
        {
            return base.Channel.Void(request);
        }

        /// <summary>
        /// Takes an AuthNumber string in the position where the point operations take a decimal
        /// NumPoints, so a call written for one of those overloads will not compile against this
        /// one.
        /// </summary>
        public string Void(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            VoidRequest inValue = new VoidRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // AuthNumber is copied as a string with no parsing or format check; an empty or null
            // value goes into the request as given.
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // As with the other synchronous overloads, the cast reaches the explicit member and
            // the string VoidResult is unwrapped from the response.
            VoidResponse retVal = ((SynergyService)(this)).Void(inValue);
            return retVal.VoidResult;
        }

        /// <summary>
        /// Async explicit Void member, returning the channel's Task directly.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<VoidResponse> SynergyService.VoidAsync(VoidRequest request)
        {
            return base.Channel.VoidAsync(request);
        }

        /// <summary>
        /// Returns the Task of the whole VoidResponse; the caller reads VoidResult after awaiting.
        /// </summary>
        public Task<VoidResponse> VoidAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat)
        {
            VoidRequest inValue = new VoidRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).VoidAsync(inValue);
        }

        /// <summary>
        /// Explicit member for RedeemGiftCardOnlyToSynergyServer, forwarding the request to the
        /// channel unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        RedeemGiftCardOnlyToSynergyServerResponse SynergyService.RedeemGiftCardOnlyToSynergyServer(RedeemGiftCardOnlyToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOnlyToSynergyServer(request);
        }

        /// <summary>
        /// Same nine leading parameters as the balance inquiry plus a trailing
        /// SynergyServerLocation string. That extra argument is only one more request field; this
        /// method does not use it to pick an endpoint for the channel.
        /// </summary>
        public string RedeemGiftCardOnlyToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOnlyToSynergyServerRequest inValue = new RedeemGiftCardOnlyToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // SynergyServerLocation travels inside the request message; the proxy's own endpoint,
            // owned by ClientBase, is left as it is.
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Synchronous call through the interface cast; the caller blocks until the channel
            // returns the response or throws.
            RedeemGiftCardOnlyToSynergyServerResponse retVal = ((SynergyService)(this)).RedeemGiftCardOnlyToSynergyServer(inValue);
            return retVal.RedeemGiftCardOnlyToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit redeem member; returns the channel's Task.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<RedeemGiftCardOnlyToSynergyServerResponse> SynergyService.RedeemGiftCardOnlyToSynergyServerAsync(RedeemGiftCardOnlyToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOnlyToSynergyServerAsync(request);
        }

        /// <summary>
        /// Same field copying as the synchronous redeem overload, returning the Task of the full
        /// response rather than the result string.
        /// </summary>
        public Task<RedeemGiftCardOnlyToSynergyServerResponse> RedeemGiftCardOnlyToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOnlyToSynergyServerRequest inValue = new RedeemGiftCardOnlyToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).RedeemGiftCardOnlyToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit reversal member for the gift-card-only redeem; forwards the request to the
        /// channel like the others.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        RedeemGiftCardOnlyReversalToSynergyServerResponse SynergyService.RedeemGiftCardOnlyReversalToSynergyServer(RedeemGiftCardOnlyReversalToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOnlyReversalToSynergyServer(request);
        }

        /// <summary>
        /// Parameter list matches RedeemGiftCardOnlyToSynergyServer exactly, so the same argument
        /// values can be passed to both; only the request type and the channel method differ.
        /// </summary>
        public string RedeemGiftCardOnlyReversalToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOnlyReversalToSynergyServerRequest inValue = new RedeemGiftCardOnlyReversalToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            RedeemGiftCardOnlyReversalToSynergyServerResponse retVal = ((SynergyService)(this)).RedeemGiftCardOnlyReversalToSynergyServer(inValue);
            return retVal.RedeemGiftCardOnlyReversalToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit reversal member returning the channel's Task.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<RedeemGiftCardOnlyReversalToSynergyServerResponse> SynergyService.RedeemGiftCardOnlyReversalToSynergyServerAsync(RedeemGiftCardOnlyReversalToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOnlyReversalToSynergyServerAsync(request);
        }

        /// <summary>
        /// Returns the Task of the full reversal response; unwrapping
        /// RedeemGiftCardOnlyReversalToSynergyServerResult is left to the caller.
        /// </summary>
        public Task<RedeemGiftCardOnlyReversalToSynergyServerResponse> RedeemGiftCardOnlyReversalToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOnlyReversalToSynergyServerRequest inValue = new RedeemGiftCardOnlyReversalToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).RedeemGiftCardOnlyReversalToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit member for LoadRewardCardMoneyToSynergyServer; the request goes to the channel
        /// untouched.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LoadRewardCardMoneyToSynergyServerResponse SynergyService.LoadRewardCardMoneyToSynergyServer(LoadRewardCardMoneyToSynergyServerRequest request)
        {
            return base.Channel.LoadRewardCardMoneyToSynergyServer(request);
        }

        /// <summary>
        /// Ten parameters in the same order as the redeem overloads. NumPoints is again a decimal
        /// copied without conversion, and decimal keeps its scale, so 20.00 stays 20.00 in the
        /// request object.
        /// </summary>
        public string LoadRewardCardMoneyToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            LoadRewardCardMoneyToSynergyServerRequest inValue = new LoadRewardCardMoneyToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            LoadRewardCardMoneyToSynergyServerResponse retVal = ((SynergyService)(this)).LoadRewardCardMoneyToSynergyServer(inValue);
            return retVal.LoadRewardCardMoneyToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit load member, forwarding to the channel's async method.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<LoadRewardCardMoneyToSynergyServerResponse> SynergyService.LoadRewardCardMoneyToSynergyServerAsync(LoadRewardCardMoneyToSynergyServerRequest request)
        {
            return base.Channel.LoadRewardCardMoneyToSynergyServerAsync(request);
        }

        /// <summary>
        /// Builds the same request as the synchronous load overload and returns the Task of
        /// LoadRewardCardMoneyToSynergyServerResponse.
        /// </summary>
        public Task<LoadRewardCardMoneyToSynergyServerResponse> LoadRewardCardMoneyToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            LoadRewardCardMoneyToSynergyServerRequest inValue = new LoadRewardCardMoneyToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).LoadRewardCardMoneyToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit deduct member; forwards the request to the channel unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        DeductPointsToSynergyServerResponse SynergyService.DeductPointsToSynergyServer(DeductPointsToSynergyServerRequest request)
        {
            return base.Channel.DeductPointsToSynergyServer(request);
        }

        /// <summary>
        /// Same parameter shape as the other SynergyServerLocation operations. NumPoints is not
        /// negated here, so passing 5 sends 5, not -5.
        /// </summary>
        public string DeductPointsToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            DeductPointsToSynergyServerRequest inValue = new DeductPointsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast through SynergyService reaches the explicit deduct member, and
            // DeductPointsToSynergyServerResult is returned as the string result.
            DeductPointsToSynergyServerResponse retVal = ((SynergyService)(this)).DeductPointsToSynergyServer(inValue);
            return retVal.DeductPointsToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit deduct member returning the channel's Task.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<DeductPointsToSynergyServerResponse> SynergyService.DeductPointsToSynergyServerAsync(DeductPointsToSynergyServerRequest request)
        {
            return base.Channel.DeductPointsToSynergyServerAsync(request);
        }

        /// <summary>
        /// Returns the Task of the full deduct response; the caller awaits it and reads the result
        /// property.
        /// </summary>
        public Task<DeductPointsToSynergyServerResponse> DeductPointsToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            DeductPointsToSynergyServerRequest inValue = new DeductPointsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).DeductPointsToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit add-points member forwarding the request to the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        AddPointsToSynergyServerResponse SynergyService.AddPointsToSynergyServer(AddPointsToSynergyServerRequest request)
        {
            return base.Channel.AddPointsToSynergyServer(request);
        }

        /// <summary>
        /// Unlike the other NumPoints overloads in this class, takes an extra bool SurveyFlag
        /// between AccountType and ResponseFormat, giving eleven parameters instead of ten. A call
        /// copied from a sibling overload must add that argument in that position.
        /// </summary>
        public string AddPointsToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            AddPointsToSynergyServerRequest inValue = new AddPointsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            // SurveyFlag is copied straight through; this class attaches no behaviour to true or
            // false.
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddPointsToSynergyServerResponse retVal = ((SynergyService)(this)).AddPointsToSynergyServer(inValue);
            return retVal.AddPointsToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit add-points member returning the channel's Task.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<AddPointsToSynergyServerResponse> SynergyService.AddPointsToSynergyServerAsync(AddPointsToSynergyServerRequest request)
        {
            return base.Channel.AddPointsToSynergyServerAsync(request);
        }

        /// <summary>
        /// Same eleven parameters as the synchronous add-points overload, SurveyFlag included;
        /// returns the Task of the full response.
        /// </summary>
        public Task<AddPointsToSynergyServerResponse> AddPointsToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            AddPointsToSynergyServerRequest inValue = new AddPointsToSynergyServerRequest();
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
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddPointsToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit member for the gift-card-or-reward redeem, told apart from the gift-card-only
        /// redeem solely by its request type and channel method.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        RedeemGiftCardOrRewardToSynergyServerResponse SynergyService.RedeemGiftCardOrRewardToSynergyServer(RedeemGiftCardOrRewardToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOrRewardToSynergyServer(request);
        }

        /// <summary>
        /// Parameter list is identical to RedeemGiftCardOnlyToSynergyServer. No argument here
        /// selects between the two variants; the choice is made only by which method is called.
        /// </summary>
        public string RedeemGiftCardOrRewardToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOrRewardToSynergyServerRequest inValue = new RedeemGiftCardOrRewardToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            RedeemGiftCardOrRewardToSynergyServerResponse retVal = ((SynergyService)(this)).RedeemGiftCardOrRewardToSynergyServer(inValue);
            return retVal.RedeemGiftCardOrRewardToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit member forwarding to the channel's async method.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<RedeemGiftCardOrRewardToSynergyServerResponse> SynergyService.RedeemGiftCardOrRewardToSynergyServerAsync(RedeemGiftCardOrRewardToSynergyServerRequest request)
        {
            return base.Channel.RedeemGiftCardOrRewardToSynergyServerAsync(request);
        }

        /// <summary>
        /// Returns the Task of the full response; the caller reads
        /// RedeemGiftCardOrRewardToSynergyServerResult after awaiting.
        /// </summary>
        public Task<RedeemGiftCardOrRewardToSynergyServerResponse> RedeemGiftCardOrRewardToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            RedeemGiftCardOrRewardToSynergyServerRequest inValue = new RedeemGiftCardOrRewardToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).RedeemGiftCardOrRewardToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit load-and-activate member; forwards the request to the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LoadActivateGiftCardToSynergyServerResponse SynergyService.LoadActivateGiftCardToSynergyServer(LoadActivateGiftCardToSynergyServerRequest request)
        {
            return base.Channel.LoadActivateGiftCardToSynergyServer(request);
        }

        /// <summary>
        /// Same ten-parameter shape as the other SynergyServerLocation operations. All ten values
        /// are copied into the request, and the string result is unwrapped after the synchronous
        /// call.
        /// </summary>
        public string LoadActivateGiftCardToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            LoadActivateGiftCardToSynergyServerRequest inValue = new LoadActivateGiftCardToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            LoadActivateGiftCardToSynergyServerResponse retVal = ((SynergyService)(this)).LoadActivateGiftCardToSynergyServer(inValue);
            return retVal.LoadActivateGiftCardToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit load-and-activate member, returning the channel's Task.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<LoadActivateGiftCardToSynergyServerResponse> SynergyService.LoadActivateGiftCardToSynergyServerAsync(LoadActivateGiftCardToSynergyServerRequest request)
        {
            return base.Channel.LoadActivateGiftCardToSynergyServerAsync(request);
        }

        /// <summary>
        /// Builds the request exactly as the synchronous overload does and returns
        /// Task&lt;LoadActivateGiftCardToSynergyServerResponse&gt;.
        /// </summary>
        public Task<LoadActivateGiftCardToSynergyServerResponse> LoadActivateGiftCardToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            LoadActivateGiftCardToSynergyServerRequest inValue = new LoadActivateGiftCardToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).LoadActivateGiftCardToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Explicit reversal member for load-and-activate; passes the request to the channel
        /// unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LoadActivateGiftCardReversalToSynergyServerResponse SynergyService.LoadActivateGiftCardReversalToSynergyServer(LoadActivateGiftCardReversalToSynergyServerRequest request)
        {
            return base.Channel.LoadActivateGiftCardReversalToSynergyServer(request);
        }

        /// <summary>
        /// Mirrors the load-and-activate overload's parameters, so the same argument set can be
        /// reused to build the reversal request.
        /// </summary>
        public string LoadActivateGiftCardReversalToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            LoadActivateGiftCardReversalToSynergyServerRequest inValue = new LoadActivateGiftCardReversalToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            LoadActivateGiftCardReversalToSynergyServerResponse retVal = ((SynergyService)(this)).LoadActivateGiftCardReversalToSynergyServer(inValue);
            return retVal.LoadActivateGiftCardReversalToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit reversal member; callers reach it through a SynergyService-typed
        /// reference and a LoadActivateGiftCardReversalToSynergyServerRequest they fill in
        /// themselves.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Task<LoadActivateGiftCardReversalToSynergyServerResponse> SynergyService.LoadActivateGiftCardReversalToSynergyServerAsync(LoadActivateGiftCardReversalToSynergyServerRequest request)
        {
            // Returns the channel's Task directly; any fault appears when the caller awaits it.
            return base.Channel.LoadActivateGiftCardReversalToSynergyServerAsync(request);
        }
    }
}
