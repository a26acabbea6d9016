/*
 * Wraps the Synergy service operations as ordinary method calls on a ClientBase proxy: balance
 * inquiries, savings totals, card-number checks and issuance, text messages, marketing campaigns,
 * card transactions, app registration and voids. Each operation has up to four members here. An
 * explicit interface implementation hands a request object straight to base.Channel. Public sync
 * and async overloads take loose arguments, copy them one-to-one into a new request object and
 * call back through the interface. Sync overloads block for the reply and return only its result
 * string, while async overloads return the whole response task. Nothing here validates, retries or
 * catches, so channel exceptions reach the caller unchanged.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    public partial class SynergyServiceClient : ClientBase<SynergyService>, SynergyService
    {
        /// <summary>
        /// Async gift-card reversal entry point. It packs the ten arguments into a request and
        /// hands it to the interface member of the same name. The returned task carries the whole
        /// response, so the caller unwraps the result itself.
        /// </summary>
        public Task<LoadActivateGiftCardReversalToSynergyServerResponse> LoadActivateGiftCardReversalToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            // A fresh request object is built on every call, so concurrent calls never share or
            // overwrite each other's field values.
            LoadActivateGiftCardReversalToSynergyServerRequest inValue = new LoadActivateGiftCardReversalToSynergyServerRequest();
            // Every argument, null or empty included, is copied as-is. No value is checked or
            // defaulted here, so any rejection comes from the service side.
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
            // The cast is required because the request-object overload is an explicit interface
            // implementation, which C# only exposes through a SynergyService reference. Calling it
            // without the cast would not compile.
            return ((SynergyService)this).LoadActivateGiftCardReversalToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// EditorBrowsableState.Advanced hides this request-object overload from default
        /// IntelliSense listings, which steers callers toward the loose-argument overloads below.
        /// It stays fully callable through the interface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BalanceInquiryToSynergyServerResponse SynergyService.BalanceInquiryToSynergyServer(BalanceInquiryToSynergyServerRequest request)
        {
            // Passes the request unchanged to the channel proxy that ClientBase built from the
            // endpoint configuration. Faults and communication errors from the call propagate,
            // since there is no handling here.
            return base.Channel.BalanceInquiryToSynergyServer(request);
        }

        /// <summary>
        /// Synchronous balance inquiry. It blocks the calling thread until the service replies,
        /// then returns only the result string and drops the response wrapper.
        /// </summary>
        public string BalanceInquiryToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            BalanceInquiryToSynergyServerRequest inValue = new BalanceInquiryToSynergyServerRequest();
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
            // Routing through the interface reuses the explicit implementation above, so the
            // channel call is made in exactly one place per operation.
            BalanceInquiryToSynergyServerResponse retVal = ((SynergyService)this).BalanceInquiryToSynergyServer(inValue);
            // Only the result string is returned. Its layout follows the ResponseFormat passed in,
            // and this method does not parse it.
            return retVal.BalanceInquiryToSynergyServerResult;
        }

        /// <summary>
        /// Task-returning counterpart of the explicit sync member. The task comes straight from the
        /// channel without await, so its completion and faults are the channel's.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<BalanceInquiryToSynergyServerResponse> SynergyService.BalanceInquiryToSynergyServerAsync(BalanceInquiryToSynergyServerRequest request)
        {
            // No await or ConfigureAwait here: the channel's task is handed back as-is, which
            // avoids an extra state machine.
            return base.Channel.BalanceInquiryToSynergyServerAsync(request);
        }

        /// <summary>
        /// Same ten arguments as the sync inquiry in the same order. The difference is that this
        /// returns the response task instead of its unwrapped string.
        /// </summary>
        public Task<BalanceInquiryToSynergyServerResponse> BalanceInquiryToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            BalanceInquiryToSynergyServerRequest inValue = new BalanceInquiryToSynergyServerRequest();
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
            // The caller must await the task and read BalanceInquiryToSynergyServerResult to get
            // the string the sync form returns directly.
            return ((SynergyService)this).BalanceInquiryToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// The Dorvinor3 variant uses its own request and response types, so its wire message is
        /// separate from the plain balance inquiry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BalanceInquiryToSynergyServerDorvinor3Response SynergyService.BalanceInquiryToSynergyServerDorvinor3(BalanceInquiryToSynergyServerDorvinor3Request request)
        {
            return base.Channel.BalanceInquiryToSynergyServerDorvinor3(request);
        }

        /// <summary>
        /// Same as the plain balance inquiry except that POSName sits between AccountType and
        /// ResponseFormat. Because the neighbouring parameters are all strings or enums, a
        /// positional call that swaps them still compiles, so named arguments are the safer way to
        /// call it.
        /// </summary>
        public string BalanceInquiryToSynergyServerDorvinor3(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, string POSName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            BalanceInquiryToSynergyServerDorvinor3Request inValue = new BalanceInquiryToSynergyServerDorvinor3Request();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            // POSName is the one extra field this variant carries. It is copied without checks,
            // like the rest.
            inValue.POSName = POSName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Blocks until the Dorvinor3 reply arrives. Any fault from the channel surfaces here,
            // before the result is read.
            BalanceInquiryToSynergyServerDorvinor3Response retVal = ((SynergyService)this).BalanceInquiryToSynergyServerDorvinor3(inValue);
            // The result property name is specific to this variant. The plain inquiry's
            // BalanceInquiryToSynergyServerResult does not apply to this response type.
            return retVal.BalanceInquiryToSynergyServerDorvinor3Result;
        }

        /// <summary>
        /// Explicit async form that the public Dorvinor3 async overload reaches through the
        /// interface cast.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<BalanceInquiryToSynergyServerDorvinor3Response> SynergyService.BalanceInquiryToSynergyServerDorvinor3Async(BalanceInquiryToSynergyServerDorvinor3Request request)
        {
            return base.Channel.BalanceInquiryToSynergyServerDorvinor3Async(request);
        }

        /// <summary>
        /// Async form of the POSName balance inquiry. The result string must be read from the
        /// returned response's BalanceInquiryToSynergyServerDorvinor3Result.
        /// </summary>
        public Task<BalanceInquiryToSynergyServerDorvinor3Response> BalanceInquiryToSynergyServerDorvinor3Async(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, string POSName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            BalanceInquiryToSynergyServerDorvinor3Request inValue = new BalanceInquiryToSynergyServerDorvinor3Request();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.POSName = POSName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast selects the explicit request-object overload. Without it, overload
            // resolution would look for the eleven-argument public method again.
            return ((SynergyService)this).BalanceInquiryToSynergyServerDorvinor3Async(inValue);
        }

        /// <summary>
        /// Savings-total operation whose request carries neither a merchant nor a clerk field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetTotalSavingsToSynergyServerResponse SynergyService.GetTotalSavingsToSynergyServer(GetTotalSavingsToSynergyServerRequest request)
        {
            return base.Channel.GetTotalSavingsToSynergyServer(request);
        }

        /// <summary>
        /// Takes only five arguments: credentials, card number, card action, response format and
        /// server location. Merchant, clerk, check number and account type play no part in this
        /// request.
        /// </summary>
        public string GetTotalSavingsToSynergyServer(UserCredentials UserCredentials, string CustomerCardNumber, CardAction CardAction, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetTotalSavingsToSynergyServerRequest inValue = new GetTotalSavingsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Synchronous call: the thread waits for the channel reply, then the result string is
            // pulled out.
            GetTotalSavingsToSynergyServerResponse retVal = ((SynergyService)this).GetTotalSavingsToSynergyServer(inValue);
            return retVal.GetTotalSavingsToSynergyServerResult;
        }

        /// <summary>
        /// Async explicit member for the savings total. It forwards the request and returns the
        /// channel's task directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetTotalSavingsToSynergyServerResponse> SynergyService.GetTotalSavingsToSynergyServerAsync(GetTotalSavingsToSynergyServerRequest request)
        {
            return base.Channel.GetTotalSavingsToSynergyServerAsync(request);
        }

        /// <summary>
        /// Builds the same five-field request as the sync form and returns the uncompleted response
        /// task.
        /// </summary>
        public Task<GetTotalSavingsToSynergyServerResponse> GetTotalSavingsToSynergyServerAsync(UserCredentials UserCredentials, string CustomerCardNumber, CardAction CardAction, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetTotalSavingsToSynergyServerRequest inValue = new GetTotalSavingsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).GetTotalSavingsToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// GetTotalSavings is a separate operation from GetTotalSavingsToSynergyServer, with its
        /// own request and response types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetTotalSavingsResponse SynergyService.GetTotalSavings(GetTotalSavingsRequest request)
        {
            return base.Channel.GetTotalSavings(request);
        }

        /// <summary>
        /// Differs from GetTotalSavingsToSynergyServer by the added NeworkID argument, placed
        /// between CardAction and ResponseFormat. The name is used exactly as the request type
        /// defines it.
        /// </summary>
        public string GetTotalSavings(UserCredentials UserCredentials, string CustomerCardNumber, CardAction CardAction, string NeworkID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetTotalSavingsRequest inValue = new GetTotalSavingsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            // NeworkID must match the request property's spelling. Renaming one side alone breaks
            // compilation.
            inValue.NeworkID = NeworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Blocks for the GetTotalSavings reply and keeps only GetTotalSavingsResult.
            GetTotalSavingsResponse retVal = ((SynergyService)this).GetTotalSavings(inValue);
            return retVal.GetTotalSavingsResult;
        }

        /// <summary>
        /// Returns the channel's task untouched, so exceptions appear when the caller awaits it or
        /// inspects it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetTotalSavingsResponse> SynergyService.GetTotalSavingsAsync(GetTotalSavingsRequest request)
        {
            return base.Channel.GetTotalSavingsAsync(request);
        }

        /// <summary>
        /// Six-argument async overload. The caller reads GetTotalSavingsResult from the completed
        /// response.
        /// </summary>
        public Task<GetTotalSavingsResponse> GetTotalSavingsAsync(UserCredentials UserCredentials, string CustomerCardNumber, CardAction CardAction, string NeworkID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetTotalSavingsRequest inValue = new GetTotalSavingsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.CardAction = CardAction;
            inValue.NeworkID = NeworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).GetTotalSavingsAsync(inValue);
        }

        /// <summary>
        /// Card-number validation takes the smallest request among the card-level operations here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ValidateCardNumberToSynergyServerResponse SynergyService.ValidateCardNumberToSynergyServer(ValidateCardNumberToSynergyServerRequest request)
        {
            return base.Channel.ValidateCardNumberToSynergyServer(request);
        }

        /// <summary>
        /// Only four arguments: credentials, card number, response format and server location. How
        /// a card counts as valid is decided by the service and expressed in the returned string.
        /// </summary>
        public string ValidateCardNumberToSynergyServer(UserCredentials UserCredentials, string CustomerCardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            ValidateCardNumberToSynergyServerRequest inValue = new ValidateCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The reply is awaited synchronously. A channel fault throws here and no result string
            // is returned.
            ValidateCardNumberToSynergyServerResponse retVal = ((SynergyService)this).ValidateCardNumberToSynergyServer(inValue);
            return retVal.ValidateCardNumberToSynergyServerResult;
        }

        /// <summary>
        /// Explicit async validation member, forwarded directly to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<ValidateCardNumberToSynergyServerResponse> SynergyService.ValidateCardNumberToSynergyServerAsync(ValidateCardNumberToSynergyServerRequest request)
        {
            return base.Channel.ValidateCardNumberToSynergyServerAsync(request);
        }

        /// <summary>
        /// Async validation with the same four arguments. The task completes with the full response
        /// object.
        /// </summary>
        public Task<ValidateCardNumberToSynergyServerResponse> ValidateCardNumberToSynergyServerAsync(UserCredentials UserCredentials, string CustomerCardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            ValidateCardNumberToSynergyServerRequest inValue = new ValidateCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).ValidateCardNumberToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Text-message operation, routed through the same channel as the card operations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        SendTextMessageResponse SynergyService.SendTextMessage(SendTextMessageRequest request)
        {
            return base.Channel.SendTextMessage(request);
        }

        /// <summary>
        /// Unlike most operations in this file, it takes no SynergyServerLocation. Its string url
        /// argument is copied into a lowercase url property.
        /// </summary>
        public string SendTextMessage(UserCredentials UserCredentials, string Phone, string TextMessage, string url, ResponseFormat ResponseFormat)
        {
            SendTextMessageRequest inValue = new SendTextMessageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Phone = Phone;
            inValue.TextMessage = TextMessage;
            // The property name is lowercase url, matching the request type. The value is passed
            // through without any format check.
            inValue.url = url;
            inValue.ResponseFormat = ResponseFormat;
            // Waits for the send reply. The returned string is the service's answer, not a local
            // delivery confirmation.
            SendTextMessageResponse retVal = ((SynergyService)this).SendTextMessage(inValue);
            return retVal.SendTextMessageResult;
        }

        /// <summary>
        /// Explicit async text-message member, forwarded straight to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<SendTextMessageResponse> SynergyService.SendTextMessageAsync(SendTextMessageRequest request)
        {
            return base.Channel.SendTextMessageAsync(request);
        }

        /// <summary>
        /// Async text-message overload with the same five arguments. The response task is returned
        /// without awaiting.
        /// </summary>
        public Task<SendTextMessageResponse> SendTextMessageAsync(UserCredentials UserCredentials, string Phone, string TextMessage, string url, ResponseFormat ResponseFormat)
        {
            SendTextMessageRequest inValue = new SendTextMessageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Phone = Phone;
            inValue.TextMessage = TextMessage;
            inValue.url = url;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)this).SendTextMessageAsync(inValue);
        }

        /// <summary>
        /// Marketing-campaign creation, with the largest string-only argument list in this file.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        CreateSynergyMarketingCampaignResponse SynergyService.CreateSynergyMarketingCampaign(CreateSynergyMarketingCampaignRequest request)
        {
            return base.Channel.CreateSynergyMarketingCampaign(request);
        }

        /// <summary>
        /// Counts, schedule values and message text all arrive as strings, so NumSMS and NumEmail
        /// are not parsed or range-checked here. A non-numeric value travels to the service
        /// unchanged.
        /// </summary>
        public string CreateSynergyMarketingCampaign(UserCredentials UserCredentials, string OfferID, string NumSMS, string NumEmail, string ScheduleStartAt, string ScheduleTemplate, string SmsMessage, string EmailCampaignResults, string Subject, string DomainName, ResponseFormat ResponseFormat)
        {
            CreateSynergyMarketingCampaignRequest inValue = new CreateSynergyMarketingCampaignRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.OfferID = OfferID;
            inValue.NumSMS = NumSMS;
            inValue.NumEmail = NumEmail;
            // ScheduleStartAt is copied as text. Its date format is whatever the service accepts,
            // since no conversion happens in this method.
            inValue.ScheduleStartAt = ScheduleStartAt;
            inValue.ScheduleTemplate = ScheduleTemplate;
            inValue.SmsMessage = SmsMessage;
            inValue.EmailCampaignResults = EmailCampaignResults;
            inValue.Subject = Subject;
            inValue.DomainName = DomainName;
            inValue.ResponseFormat = ResponseFormat;
            // Blocks for the campaign reply and returns CreateSynergyMarketingCampaignResult.
            CreateSynergyMarketingCampaignResponse retVal = ((SynergyService)this).CreateSynergyMarketingCampaign(inValue);
            return retVal.CreateSynergyMarketingCampaignResult;
        }

        /// <summary>
        /// Explicit async campaign member, forwarded directly to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<CreateSynergyMarketingCampaignResponse> SynergyService.CreateSynergyMarketingCampaignAsync(CreateSynergyMarketingCampaignRequest request)
        {
            return base.Channel.CreateSynergyMarketingCampaignAsync(request);
        }

        /// <summary>
        /// Async campaign overload with the same eleven arguments. Named arguments help, because
        /// many adjacent parameters are strings.
        /// </summary>
        public Task<CreateSynergyMarketingCampaignResponse> CreateSynergyMarketingCampaignAsync(UserCredentials UserCredentials, string OfferID, string NumSMS, string NumEmail, string ScheduleStartAt, string ScheduleTemplate, string SmsMessage, string EmailCampaignResults, string Subject, string DomainName, ResponseFormat ResponseFormat)
        {
            CreateSynergyMarketingCampaignRequest inValue = new CreateSynergyMarketingCampaignRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.OfferID = OfferID;
            inValue.NumSMS = NumSMS;
            inValue.NumEmail = NumEmail;
            inValue.ScheduleStartAt = ScheduleStartAt;
            inValue.ScheduleTemplate = ScheduleTemplate;
            inValue.SmsMessage = SmsMessage;
            inValue.EmailCampaignResults = EmailCampaignResults;
            inValue.Subject = Subject;
            inValue.DomainName = DomainName;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)this).CreateSynergyMarketingCampaignAsync(inValue);
        }

        /// <summary>
        /// Card transaction history for one card number over a date window.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCardTransactionsToSynergyServerResponse SynergyService.GetCardTransactionsToSynergyServer(GetCardTransactionsToSynergyServerRequest request)
        {
            return base.Channel.GetCardTransactionsToSynergyServer(request);
        }

        /// <summary>
        /// StartDate and EndDate are strings, so this method neither parses them nor checks that
        /// the start is before the end. Both are forwarded verbatim.
        /// </summary>
        public string GetCardTransactionsToSynergyServer(UserCredentials UserCredentials, string CustomerCardNumber, string StartDate, string EndDate, string NetworkID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetCardTransactionsToSynergyServerRequest inValue = new GetCardTransactionsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // Argument order matters. Swapping StartDate and EndDate at a positional call site
            // still compiles, because both are strings.
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.NetworkID = NetworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Waits for the transaction listing and returns it as the single result string, shaped
            // by ResponseFormat.
            GetCardTransactionsToSynergyServerResponse retVal = ((SynergyService)this).GetCardTransactionsToSynergyServer(inValue);
            return retVal.GetCardTransactionsToSynergyServerResult;
        }

        /// <summary>
        /// Explicit async transactions member, forwarded to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetCardTransactionsToSynergyServerResponse> SynergyService.GetCardTransactionsToSynergyServerAsync(GetCardTransactionsToSynergyServerRequest request)
        {
            return base.Channel.GetCardTransactionsToSynergyServerAsync(request);
        }

        /// <summary>
        /// Async transactions overload. The caller reads GetCardTransactionsToSynergyServerResult
        /// after awaiting.
        /// </summary>
        public Task<GetCardTransactionsToSynergyServerResponse> GetCardTransactionsToSynergyServerAsync(UserCredentials UserCredentials, string CustomerCardNumber, string StartDate, string EndDate, string NetworkID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetCardTransactionsToSynergyServerRequest inValue = new GetCardTransactionsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.NetworkID = NetworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).GetCardTransactionsToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// App client registration, keyed by GroupNumber together with personal contact fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        SynergyAppRegisterClientResponse SynergyService.SynergyAppRegisterClient(SynergyAppRegisterClientRequest request)
        {
            return base.Channel.SynergyAppRegisterClient(request);
        }

        /// <summary>
        /// SendText is the only bool in this file's registration request. Birthdate and ZipCode
        /// stay strings with no format check here.
        /// </summary>
        public string SynergyAppRegisterClient(UserCredentials UserCredentials, string GroupNumber, string FirstName, string LastName, string Email, string Phone, string Password, bool SendText, string Birthdate, string ZipCode, ResponseFormat ResponseFormat)
        {
            SynergyAppRegisterClientRequest inValue = new SynergyAppRegisterClientRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Email = Email;
            inValue.Phone = Phone;
            // Password is copied as a plain string field. Any protection it gets in transit comes
            // from the binding, not from this method.
            inValue.Password = Password;
            inValue.SendText = SendText;
            inValue.Birthdate = Birthdate;
            inValue.ZipCode = ZipCode;
            inValue.ResponseFormat = ResponseFormat;
            // Blocks for the registration reply and returns SynergyAppRegisterClientResult.
            SynergyAppRegisterClientResponse retVal = ((SynergyService)this).SynergyAppRegisterClient(inValue);
            return retVal.SynergyAppRegisterClientResult;
        }

        /// <summary>
        /// Explicit async registration member, forwarded directly to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<SynergyAppRegisterClientResponse> SynergyService.SynergyAppRegisterClientAsync(SynergyAppRegisterClientRequest request)
        {
            return base.Channel.SynergyAppRegisterClientAsync(request);
        }

        /// <summary>
        /// Async registration overload with the same eleven arguments, in the same order.
        /// </summary>
        public Task<SynergyAppRegisterClientResponse> SynergyAppRegisterClientAsync(UserCredentials UserCredentials, string GroupNumber, string FirstName, string LastName, string Email, string Phone, string Password, bool SendText, string Birthdate, string ZipCode, ResponseFormat ResponseFormat)
        {
            SynergyAppRegisterClientRequest inValue = new SynergyAppRegisterClientRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Email = Email;
            inValue.Phone = Phone;
            inValue.Password = Password;
            inValue.SendText = SendText;
            inValue.Birthdate = Birthdate;
            inValue.ZipCode = ZipCode;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)this).SynergyAppRegisterClientAsync(inValue);
        }

        /// <summary>
        /// Next-card-number operation without a server location.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetNextCardNumberResponse SynergyService.GetNextCardNumber(GetNextCardNumberRequest request)
        {
            return base.Channel.GetNextCardNumber(request);
        }

        /// <summary>
        /// Takes only credentials, GroupNumber and ResponseFormat. Compared with
        /// GetNextCardNumberToSynergyServer below, it has no SynergyServerLocation argument.
        /// </summary>
        public string GetNextCardNumber(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat)
        {
            GetNextCardNumberRequest inValue = new GetNextCardNumberRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            // Each call is a separate service request. Nothing here caches or reserves a number
            // locally, so two calls make two requests.
            GetNextCardNumberResponse retVal = ((SynergyService)this).GetNextCardNumber(inValue);
            return retVal.GetNextCardNumberResult;
        }

        /// <summary>
        /// Explicit async member for the next card number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetNextCardNumberResponse> SynergyService.GetNextCardNumberAsync(GetNextCardNumberRequest request)
        {
            return base.Channel.GetNextCardNumberAsync(request);
        }

        /// <summary>
        /// Async form with the same three arguments, returning the response task.
        /// </summary>
        public Task<GetNextCardNumberResponse> GetNextCardNumberAsync(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat)
        {
            GetNextCardNumberRequest inValue = new GetNextCardNumberRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)this).GetNextCardNumberAsync(inValue);
        }

        /// <summary>
        /// Variant of the next-card-number operation whose request also carries
        /// SynergyServerLocation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetNextCardNumberToSynergyServerResponse SynergyService.GetNextCardNumberToSynergyServer(GetNextCardNumberToSynergyServerRequest request)
        {
            return base.Channel.GetNextCardNumberToSynergyServer(request);
        }

        /// <summary>
        /// Same as GetNextCardNumber plus SynergyServerLocation as the fourth argument.
        /// </summary>
        public string GetNextCardNumberToSynergyServer(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetNextCardNumberToSynergyServerRequest inValue = new GetNextCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetNextCardNumberToSynergyServerResponse retVal = ((SynergyService)this).GetNextCardNumberToSynergyServer(inValue);
            return retVal.GetNextCardNumberToSynergyServerResult;
        }

        /// <summary>
        /// Explicit async member, forwarded to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetNextCardNumberToSynergyServerResponse> SynergyService.GetNextCardNumberToSynergyServerAsync(GetNextCardNumberToSynergyServerRequest request)
        {
            return base.Channel.GetNextCardNumberToSynergyServerAsync(request);
        }

        /// <summary>
        /// Async overload with the same four arguments as the sync form.
        /// </summary>
        public Task<GetNextCardNumberToSynergyServerResponse> GetNextCardNumberToSynergyServerAsync(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetNextCardNumberToSynergyServerRequest inValue = new GetNextCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).GetNextCardNumberToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Mobile card-number counterpart, with its own request and response types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetNextMobileCardNumberToSynergyServerResponse SynergyService.GetNextMobileCardNumberToSynergyServer(GetNextMobileCardNumberToSynergyServerRequest request)
        {
            return base.Channel.GetNextMobileCardNumberToSynergyServer(request);
        }

        /// <summary>
        /// Arguments match GetNextCardNumberToSynergyServer one-for-one. Only the operation, and so
        /// the service-side handling, differs.
        /// </summary>
        public string GetNextMobileCardNumberToSynergyServer(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetNextMobileCardNumberToSynergyServerRequest inValue = new GetNextMobileCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetNextMobileCardNumberToSynergyServerResponse retVal = ((SynergyService)this).GetNextMobileCardNumberToSynergyServer(inValue);
            return retVal.GetNextMobileCardNumberToSynergyServerResult;
        }

        /// <summary>
        /// Explicit async mobile card-number member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetNextMobileCardNumberToSynergyServerResponse> SynergyService.GetNextMobileCardNumberToSynergyServerAsync(GetNextMobileCardNumberToSynergyServerRequest request)
        {
            return base.Channel.GetNextMobileCardNumberToSynergyServerAsync(request);
        }

        /// <summary>
        /// Async mobile card-number overload. The result is read from
        /// GetNextMobileCardNumberToSynergyServerResult.
        /// </summary>
        public Task<GetNextMobileCardNumberToSynergyServerResponse> GetNextMobileCardNumberToSynergyServerAsync(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetNextMobileCardNumberToSynergyServerRequest inValue = new GetNextMobileCardNumberToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).GetNextMobileCardNumberToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// Void operation, which identifies the transaction by AuthNumber.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        VoidToSynergyServerResponse SynergyService.VoidToSynergyServer(VoidToSynergyServerRequest request)
        {
            return base.Channel.VoidToSynergyServer(request);
        }

        /// <summary>
        /// Shares the balance inquiry's argument shape, except that AuthNumber, a string, takes the
        /// place of the decimal NumPoints.
        /// </summary>
        public string VoidToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            VoidToSynergyServerRequest inValue = new VoidToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // AuthNumber is forwarded as given. This method does not check that it refers to an
            // existing transaction.
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Blocks for the void reply. A channel fault throws here and leaves the outcome to the
            // service.
            VoidToSynergyServerResponse retVal = ((SynergyService)this).VoidToSynergyServer(inValue);
            return retVal.VoidToSynergyServerResult;
        }

        /// <summary>
        /// Explicit async void member, forwarded directly to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<VoidToSynergyServerResponse> SynergyService.VoidToSynergyServerAsync(VoidToSynergyServerRequest request)
        {
            return base.Channel.VoidToSynergyServerAsync(request);
        }

        /// <summary>
        /// Async void overload with the same ten arguments as the sync form.
        /// </summary>
        public Task<VoidToSynergyServerResponse> VoidToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            VoidToSynergyServerRequest inValue = new VoidToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)this).VoidToSynergyServerAsync(inValue);
        }

        /// <summary>
        /// CorporateVoids uses its own request and response types, separate from
        /// VoidToSynergyServer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        CorporateVoidsResponse SynergyService.CorporateVoids(CorporateVoidsRequest request)
        {
            return base.Channel.CorporateVoids(request);
        }

        /// <summary>
        /// The argument list matches VoidToSynergyServer exactly, so a call meant for one compiles
        /// against the other. Only the method name decides which operation runs.
        /// </summary>
        public string CorporateVoids(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            CorporateVoidsRequest inValue = new CorporateVoidsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Waits for the reply and returns CorporateVoidsResult.
            CorporateVoidsResponse retVal = ((SynergyService)this).CorporateVoids(inValue);
            return retVal.CorporateVoidsResult;
        }

        /// <summary>
        /// Explicit async CorporateVoids member. It returns the channel's task unchanged, with no
        /// await or exception handling.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<CorporateVoidsResponse> SynergyService.CorporateVoidsAsync(CorporateVoidsRequest request)
        {
            return base.Channel.CorporateVoidsAsync(request);
        }
    }
}
