/*
 * Wraps a remote loyalty and gift-card service in a WCF client proxy that derives from ClientBase
 * and also implements the SynergyService contract. Each operation has up to four members. An
 * explicit interface method hands a request message straight to base.Channel. A public method
 * packs loose arguments into that request, runs the call and returns the single result string. A
 * task-returning pair mirrors these two. The public wrappers reach the explicit members by casting
 * this to the interface, so every call ends up on the one channel that ClientBase owns, and no
 * argument is checked or changed on the way.
 */
namespace Pos.Loyalty.Synergy.SynergyClient {
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<Pos.Loyalty.Synergy.SynergyClient.SynergyService>, Pos.Loyalty.Synergy.SynergyClient.SynergyService {
        
        /// <summary>
        /// Blocking wrapper for a redemption that sends both a point amount and a net sale value.
        /// The calling thread waits until the channel returns or throws, and no exception is caught
        /// here.
        /// </summary>
        public string RedeemGiftCardOnlyWithNet(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, decimal NetSale, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            // A new request object is built on each call and lives only in this local, so calls
            // made at the same time on one client do not share request state in this method.
            Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest();
            // Credentials are passed on as the same object reference the caller supplied; they are
            // not validated or copied field by field here.
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // NumPoints and NetSale are copied unchanged. For example, 12.50m points and 40.00m
            // net sale reach the request as 12.50 and 40.00, with no rounding, range or sign check
            // on this side.
            inValue.NumPoints = NumPoints;
            inValue.NetSale = NetSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The cast to the contract interface selects the explicit implementation that takes
            // the request object. Without the cast, the name would resolve only to public
            // overloads, none of which takes a single request argument, so the line would not
            // compile.
            Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).RedeemGiftCardOnlyWithNet(inValue);
            // Only the result string is handed back. If the response message carries anything
            // else, this wrapper drops it, and callers who need it must call through the interface
            // with a request object.
            return retVal.RedeemGiftCardOnlyWithNetResult;
        }
        
        /// <summary>
        /// Explicit task-based member. The EditorBrowsable Advanced attribute hides it from
        /// ordinary IntelliSense lists, and its only job is to pass the request to the channel that
        /// ClientBase created.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.RedeemGiftCardOnlyWithNetAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest request) {
            // The task comes straight from the channel and is not awaited or wrapped here, so
            // completion and faults reach the caller exactly as the channel reports them.
            return base.Channel.RedeemGiftCardOnlyWithNetAsync(request);
        }
        
        /// <summary>
        /// Task form of the redemption wrapper. Unlike the blocking version, it returns the whole
        /// response message, so callers must read RedeemGiftCardOnlyWithNetResult from the finished
        /// task themselves.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetResponse> RedeemGiftCardOnlyWithNetAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, decimal NetSale, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            // The field assignments below match the blocking wrapper one for one. A change to what
            // this operation sends has to be made in both wrappers, or the two paths will send
            // different requests.
            Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.NetSale = NetSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Uses the same interface cast as the blocking path, this time reaching the explicit
            // task member. The task is returned without being awaited, so this method returns
            // before the remote call finishes.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).RedeemGiftCardOnlyWithNetAsync(inValue);
        }
        
        /// <summary>
        /// Explicit synchronous member for the reward-card money load. The public wrapper below
        /// reaches it only through the interface cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoney(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest request) {
            // Blocks on the channel and returns the raw response message, leaving the caller to
            // unwrap the result.
            return base.Channel.LoadRewardCardMoney(request);
        }
        
        /// <summary>
        /// Takes the same arguments as the redemption call except NetSale, so NumPoints is the only
        /// amount sent for this operation.
        /// </summary>
        public string LoadRewardCardMoney(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // A zero or negative NumPoints goes through unchanged. What such a value does is
            // decided by the service, since nothing here rejects it.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Routed through the interface cast to the explicit member above, which is the only
            // place this operation touches base.Channel.
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoney(inValue);
            // Returns the result string as received. Nothing here tells a success text apart from
            // an error text, so callers must inspect the string themselves.
            return retVal.LoadRewardCardMoneyResult;
        }
        
        /// <summary>
        /// Explicit task member for the reward-card money load; it returns the channel's task as
        /// is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoneyAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest request) {
            // No continuation is attached, so the response reaches the caller only when they await
            // or wait on the task.
            return base.Channel.LoadRewardCardMoneyAsync(request);
        }
        
        /// <summary>
        /// Task variant of the money load. It returns the full LoadRewardCardMoneyResponse, so the
        /// result string has to be read from LoadRewardCardMoneyResult once the task completes.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse> LoadRewardCardMoneyAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            // Builds its own request exactly as the blocking wrapper does; nothing is cached or
            // reused between calls.
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The task from the explicit member is passed straight back, so an exception raised
            // while starting the call surfaces here and one raised later surfaces through the
            // task, as the channel decides.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoneyAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the batch form of the reward-card load. The wrappers below fill its
        /// request with the same fields as the single load.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoneyBatch(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest request) {
            // Passes the batch request to the same channel used by every other operation on this
            // client instance.
            return base.Channel.LoadRewardCardMoneyBatch(request);
        }
        
        /// <summary>
        /// The parameter list is identical to LoadRewardCardMoney, so the two calls differ only in
        /// which request type and operation the arguments end up in. Calling the wrong one compiles
        /// without complaint.
        /// </summary>
        public string LoadRewardCardMoneyBatch(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // As in the single load, NumPoints is copied as a decimal with no conversion. A value
            // such as 100m arrives as 100.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Dispatches through the interface to the explicit batch member; the blocking call
            // returns only after the channel responds.
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoneyBatch(inValue);
            // Hands back LoadRewardCardMoneyBatchResult alone, as the other blocking wrappers do
            // with their own result property.
            return retVal.LoadRewardCardMoneyBatchResult;
        }
        
        /// <summary>
        /// Explicit task member for the batch load, hidden from normal IntelliSense by the Advanced
        /// state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoneyBatchAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest request) {
            // Returns the channel's task without awaiting it.
            return base.Channel.LoadRewardCardMoneyBatchAsync(request);
        }
        
        /// <summary>
        /// Task variant of the batch load. Callers get the whole LoadRewardCardMoneyBatchResponse
        /// and must read LoadRewardCardMoneyBatchResult from it.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse> LoadRewardCardMoneyBatchAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The same interface cast as the blocking batch path, here picking the task-returning
            // explicit member.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoneyBatchAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the test form of the batch load, whose request is far smaller than
        /// the other loads.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoneyBatchTest(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest request) {
            // Forwards the test request to the channel unchanged and blocks until the reply
            // arrives.
            return base.Channel.LoadRewardCardMoneyBatchTest(request);
        }
        
        /// <summary>
        /// Takes one combined string in place of the separate merchant, card and amount arguments
        /// of the other loads. Its contents are not parsed or checked here; they are only copied
        /// into the request.
        /// </summary>
        public string LoadRewardCardMoneyBatchTest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Group_MerchantID_ClientSurrogate_Amount, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest();
            inValue.UserCredentials = UserCredentials;
            // The combined string is assigned exactly as given, so a null or empty value is sent
            // as it stands.
            inValue.Group_MerchantID_ClientSurrogate_Amount = Group_MerchantID_ClientSurrogate_Amount;
            inValue.ResponseFormat = ResponseFormat;
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoneyBatchTest(inValue);
            // Returns only LoadRewardCardMoneyBatchTestResult from the response.
            return retVal.LoadRewardCardMoneyBatchTestResult;
        }
        
        /// <summary>
        /// Explicit task member for the batch test load.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadRewardCardMoneyBatchTestAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest request) {
            return base.Channel.LoadRewardCardMoneyBatchTestAsync(request);
        }
        
        /// <summary>
        /// Task variant of the batch test load. It sends the same three fields and leaves
        /// unwrapping LoadRewardCardMoneyBatchTestResult to the caller.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse> LoadRewardCardMoneyBatchTestAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Group_MerchantID_ClientSurrogate_Amount, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Group_MerchantID_ClientSurrogate_Amount = Group_MerchantID_ClientSurrogate_Amount;
            inValue.ResponseFormat = ResponseFormat;
            // Returns the unawaited task from the explicit member reached through the interface
            // cast.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadRewardCardMoneyBatchTestAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the combined card, gift and reward data query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.AllCardGiftRewardData(Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest request) {
            // A straight pass-through to the channel; the query request is not altered here.
            return base.Channel.AllCardGiftRewardData(request);
        }
        
        /// <summary>
        /// A read query whose filters are all strings apart from AccountType and ResponseFormat.
        /// DateFrom and DateTo are not parsed, so a badly formatted date is sent as given and only
        /// the service can reject it. It also sends SynergyServerLocation, which the card-action
        /// calls above do not.
        /// </summary>
        public string AllCardGiftRewardData(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Number, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, string MerchantID, string GroupNumber, string DateFrom, string DateTo, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Number = Number;
            inValue.AccountType = AccountType;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            // The date bounds are copied in the order received. Nothing here checks that DateFrom
            // falls before DateTo, so a reversed range is sent as it is.
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            inValue.ResponseFormat = ResponseFormat;
            // SynergyServerLocation is copied into the request like any other field. This method
            // does not use it to choose an endpoint; the call goes to the channel the ClientBase
            // instance already holds.
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).AllCardGiftRewardData(inValue);
            // Returns AllCardGiftRewardDataResult. With possibly large query results, the blocking
            // call holds the thread until the whole reply has arrived.
            return retVal.AllCardGiftRewardDataResult;
        }
        
        /// <summary>
        /// Explicit task member for the card, gift and reward data query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.AllCardGiftRewardDataAsync(Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest request) {
            return base.Channel.AllCardGiftRewardDataAsync(request);
        }
        
        /// <summary>
        /// Task variant of the data query. It is useful where blocking on a large result is
        /// unwanted, but callers still read AllCardGiftRewardDataResult from the returned response.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse> AllCardGiftRewardDataAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Number, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, string MerchantID, string GroupNumber, string DateFrom, string DateTo, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Number = Number;
            inValue.AccountType = AccountType;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Passes back the explicit member's task unchanged.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).AllCardGiftRewardDataAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the transaction detail report.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetTransactionDetails(Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest request) {
            // Blocks on the channel for the report and returns the response message whole.
            return base.Channel.GetTransactionDetails(request);
        }
        
        /// <summary>
        /// The merchant filter is named Merchant here rather than MerchantID. TransType is a free
        /// string, not an enum, so the compiler does not enforce which values are allowed.
        /// </summary>
        public string GetTransactionDetails(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string Merchant, string DateFrom, string DateTo, string TransType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Merchant = Merchant;
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            // TransType is forwarded verbatim, including any case or spacing the caller used.
            inValue.TransType = TransType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetTransactionDetails(inValue);
            // Returns GetTransactionDetailsResult to the blocking caller.
            return retVal.GetTransactionDetailsResult;
        }
        
        /// <summary>
        /// Explicit task member for the transaction detail report.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetTransactionDetailsAsync(Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest request) {
            return base.Channel.GetTransactionDetailsAsync(request);
        }
        
        /// <summary>
        /// Task variant of the detail report, taking the same eight arguments as the blocking
        /// wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse> GetTransactionDetailsAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string Merchant, string DateFrom, string DateTo, string TransType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Merchant = Merchant;
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            inValue.TransType = TransType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The returned task completes with the full GetTransactionDetailsResponse, not the
            // bare string.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetTransactionDetailsAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for a single card's transaction list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetSingleClientTransactions(Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest request) {
            // Forwards to the channel and waits for the reply.
            return base.Channel.GetSingleClientTransactions(request);
        }
        
        /// <summary>
        /// Identifies the card as CardNumber, not CustomerCardNumber as the point operations do.
        /// There is no date range, so besides credentials the request holds only group, card,
        /// format and server location.
        /// </summary>
        public string GetSingleClientTransactions(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string CardNumber, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetSingleClientTransactions(inValue);
            // Returns GetSingleClientTransactionsResult.
            return retVal.GetSingleClientTransactionsResult;
        }
        
        /// <summary>
        /// Explicit task member for the single card transaction list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetSingleClientTransactionsAsync(Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest request) {
            return base.Channel.GetSingleClientTransactionsAsync(request);
        }
        
        /// <summary>
        /// Task variant of the single card query; callers read GetSingleClientTransactionsResult
        /// from the completed response.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse> GetSingleClientTransactionsAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string CardNumber, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Passes the explicit member's task straight back to the caller.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetSingleClientTransactionsAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member that writes a note against a client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.UpdateClientNotes(Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest request) {
            // Sends the note request over the channel and blocks on the reply.
            return base.Channel.UpdateClientNotes(request);
        }
        
        /// <summary>
        /// Sends ClientNumber and the Note text. An empty or null Note is copied as is, and whether
        /// that is stored, cleared or refused is up to the service.
        /// </summary>
        public string UpdateClientNotes(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string Note, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            // The note text is not trimmed, escaped or limited in length here.
            inValue.Note = Note;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).UpdateClientNotes(inValue);
            // Returns UpdateClientNotesResult, the only sign of whether the write took effect.
            return retVal.UpdateClientNotesResult;
        }
        
        /// <summary>
        /// Explicit task member for writing a client note.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.UpdateClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest request) {
            return base.Channel.UpdateClientNotesAsync(request);
        }
        
        /// <summary>
        /// Task variant of the note write. The write is only known to be finished once the returned
        /// task completes.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse> UpdateClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string Note, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.Note = Note;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns the unawaited task, so a caller that ignores it gets no signal of failure.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).UpdateClientNotesAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for reading a client's notes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetClientNotes(Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest request) {
            // Passes the read request straight to the channel.
            return base.Channel.GetClientNotes(request);
        }
        
        /// <summary>
        /// The range bounds are named FromDate and ToDate, the reverse order of the DateFrom and
        /// DateTo used by the report calls. Code copied between these wrappers must use the
        /// property names of the target request type.
        /// </summary>
        public string GetClientNotes(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string FromDate, string ToDate, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            // Both bounds stay strings and are sent unparsed, as with the other date filters here.
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetClientNotes(inValue);
            // Returns GetClientNotesResult.
            return retVal.GetClientNotesResult;
        }
        
        /// <summary>
        /// Explicit task member for reading client notes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.GetClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest request) {
            return base.Channel.GetClientNotesAsync(request);
        }
        
        /// <summary>
        /// Task variant of the note read; callers read GetClientNotesResult from the completed
        /// response.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse> GetClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string FromDate, string ToDate, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Hands back the explicit member's task unchanged.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).GetClientNotesAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the batch form of adding points.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.AddPointsBatch(Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest request) {
            // Blocks on the channel and returns the response message.
            return base.Channel.AddPointsBatch(request);
        }
        
        /// <summary>
        /// Sends the same card-action fields as the other point calls plus SurveyFlag. Because
        /// SurveyFlag is a non-nullable bool, it is set on every call and can never be left unset.
        /// </summary>
        public string AddPointsBatch(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, bool SurveyFlag, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // The point amount is copied unchanged; 10m becomes a request NumPoints of 10.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            // SurveyFlag is assigned last among the operation fields, but each property is set
            // independently, so its position does not change what is sent.
            inValue.SurveyFlag = SurveyFlag;
            inValue.ResponseFormat = ResponseFormat;
            Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).AddPointsBatch(inValue);
            // Returns AddPointsBatchResult.
            return retVal.AddPointsBatchResult;
        }
        
        /// <summary>
        /// Explicit task member for the batch point add.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.AddPointsBatchAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest request) {
            return base.Channel.AddPointsBatchAsync(request);
        }
        
        /// <summary>
        /// Task variant of the batch point add, carrying SurveyFlag just as the blocking wrapper
        /// does.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse> AddPointsBatchAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, bool SurveyFlag, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest();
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
            // Returns the task of the full AddPointsBatchResponse.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).AddPointsBatchAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for voiding a batch transaction.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.VoidBatch(Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest request) {
            // Sends the void request over the channel and waits for the answer.
            return base.Channel.VoidBatch(request);
        }
        
        /// <summary>
        /// Identifies the entry to void by AuthNumber, a string, where the other card actions send
        /// a NumPoints amount. No amount is sent at all.
        /// </summary>
        public string VoidBatch(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // AuthNumber is copied as text, so leading zeros or other formatting the caller passes
            // are kept exactly.
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).VoidBatch(inValue);
            // Returns VoidBatchResult.
            return retVal.VoidBatchResult;
        }
        
        /// <summary>
        /// Explicit task member for the batch void.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.VoidBatchAsync(Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest request) {
            return base.Channel.VoidBatchAsync(request);
        }
        
        /// <summary>
        /// Task variant of the batch void, with the same AuthNumber-based identification.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse> VoidBatchAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Passes back the unawaited task from the explicit void member.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).VoidBatchAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for loading a promotional reward amount.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadPromoRewardAmount(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest request) {
            // Forwards the promo request to the channel and blocks.
            return base.Channel.LoadPromoRewardAmount(request);
        }
        
        /// <summary>
        /// Sends Amount instead of NumPoints, plus ExpirationDate and MerchantSpecific as free
        /// strings. It has no ClerkID or CheckNumber, but unlike the point calls it does send
        /// SynergyServerLocation.
        /// </summary>
        public string LoadPromoRewardAmount(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal Amount, string ExpirationDate, string MerchantSpecific, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // Amount goes across as passed; 7.5m stays 7.5, with no scaling to points.
            inValue.Amount = Amount;
            // The expiration date is a string and is not validated as a date before sending.
            inValue.ExpirationDate = ExpirationDate;
            inValue.MerchantSpecific = MerchantSpecific;
            inValue.CardAction = CardAction;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadPromoRewardAmount(inValue);
            // Returns LoadPromoRewardAmountResult.
            return retVal.LoadPromoRewardAmountResult;
        }
        
        /// <summary>
        /// Explicit task member for the promo reward load.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadPromoRewardAmountAsync(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest request) {
            return base.Channel.LoadPromoRewardAmountAsync(request);
        }
        
        /// <summary>
        /// Task variant of the promo load, taking the same ten arguments as the blocking wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse> LoadPromoRewardAmountAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal Amount, string ExpirationDate, string MerchantSpecific, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.Amount = Amount;
            inValue.ExpirationDate = ExpirationDate;
            inValue.MerchantSpecific = MerchantSpecific;
            inValue.CardAction = CardAction;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns the task of the full LoadPromoRewardAmountResponse.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadPromoRewardAmountAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the second promo load form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadPromoRewardAmountSql(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest request) {
            // Sends the request over the channel and waits for the reply.
            return base.Channel.LoadPromoRewardAmountSql(request);
        }
        
        /// <summary>
        /// Uses a separate naming scheme, MerchantNumber and CardholderSurrogate rather than
        /// MerchantLorsaVexID and CustomerCardNumber, and sends neither CardAction nor AccountType.
        /// It also adds CampaignID, Promotion and Description text fields.
        /// </summary>
        public string LoadPromoRewardAmountSql(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantNumber, string CardholderSurrogate, decimal PromoAmount, string ExpirationDate, string CampaignID, string Promotion, string Description, decimal MinimumPurchase, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantNumber = MerchantNumber;
            inValue.CardholderSurrogate = CardholderSurrogate;
            // The two decimals, PromoAmount and MinimumPurchase, are copied unchanged; for
            // example, 5m and 25m arrive as 5 and 25. Nothing here compares one with the other.
            inValue.PromoAmount = PromoAmount;
            inValue.ExpirationDate = ExpirationDate;
            inValue.CampaignID = CampaignID;
            inValue.Promotion = Promotion;
            inValue.Description = Description;
            inValue.MinimumPurchase = MinimumPurchase;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadPromoRewardAmountSql(inValue);
            // Returns LoadPromoRewardAmountSqlResult.
            return retVal.LoadPromoRewardAmountSqlResult;
        }
        
        /// <summary>
        /// Explicit task member for the second promo load form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.LoadPromoRewardAmountSqlAsync(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest request) {
            return base.Channel.LoadPromoRewardAmountSqlAsync(request);
        }
        
        /// <summary>
        /// Task variant of that promo load; callers must read LoadPromoRewardAmountSqlResult from
        /// the completed response.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse> LoadPromoRewardAmountSqlAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantNumber, string CardholderSurrogate, decimal PromoAmount, string ExpirationDate, string CampaignID, string Promotion, string Description, decimal MinimumPurchase, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantNumber = MerchantNumber;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.PromoAmount = PromoAmount;
            inValue.ExpirationDate = ExpirationDate;
            inValue.CampaignID = CampaignID;
            inValue.Promotion = Promotion;
            inValue.Description = Description;
            inValue.MinimumPurchase = MinimumPurchase;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Passes back the task from the explicit member reached through the interface cast.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).LoadPromoRewardAmountSqlAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for deducting points from a card.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.DeductPoints(Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest request) {
            // Forwards the deduction to the channel and blocks until it answers.
            return base.Channel.DeductPoints(request);
        }
        
        /// <summary>
        /// The argument list is the same as the single and batch reward-card loads, so only the
        /// operation chosen separates a deduction from a load. Swapping wrappers compiles without
        /// any warning.
        /// </summary>
        public string DeductPoints(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // NumPoints is sent as given, so the deduction's direction comes from the operation,
            // not from the sign of this value; 20m is sent as 20.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse retVal = ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).DeductPoints(inValue);
            // Returns DeductPointsResult.
            return retVal.DeductPointsResult;
        }
        
        /// <summary>
        /// Explicit task member for the point deduction.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse> Pos.Loyalty.Synergy.SynergyClient.SynergyService.DeductPointsAsync(Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest request) {
            return base.Channel.DeductPointsAsync(request);
        }
        
        /// <summary>
        /// Task variant of the deduction. The points are only known to be deducted once the
        /// returned response has been read.
        /// </summary>
        public System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse> DeductPointsAsync(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest inValue = new Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Returns the unawaited task from the explicit deduction member.
            return ((Pos.Loyalty.Synergy.SynergyClient.SynergyService)(this)).DeductPointsAsync(inValue);
        }
        
        /// <summary>
        /// Explicit member for the batch point deduction. It hands its request to the channel in
        /// the same way as the other explicit members here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchResponse Pos.Loyalty.Synergy.SynergyClient.SynergyService.DeductPointsBatch(Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchRequest request) {
            // Blocks on the channel and returns the full DeductPointsBatchResponse to whoever
            // called through the interface.
            return base.Channel.DeductPointsBatch(request);
        }
    }
}
