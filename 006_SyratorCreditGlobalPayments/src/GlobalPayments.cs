/*
 * Sends card transactions to a Global Payments SOAP web service and writes its replies back onto
 * the caller's transaction records. Each operation casts the connection properties to
 * GlobalPaymentsConnectionProperties and picks credentials by merchant account type. It then hands
 * a lambda to MakeRequest, which builds a client for the current address; on
 * EndpointNotFoundException it flips to the other address and runs the lambda once more. The
 * address choice lives in an instance field, so a flip carries over to later calls on the same
 * instance. Replies are checked by Result: 0 is success, and every other code raises
 * CreditCardException, either directly or through HandleBadResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.Text;
using Microsoft.Extensions.Logging;
using Syrator.Credit.GlobalPayments.TransactionWebService;

namespace Syrator.Credit.GlobalPayments;

/// <summary>
/// Each operation that calls the service returns true or throws, and none of them returns false, so
/// callers learn of a failure only through exceptions.
/// </summary>
public class GlobalPayments : IProcessCreditCards
{
    /// <summary>
    /// Selects Addresses[0] while true and Addresses[1] while false. It starts true and only
    /// GetSoapClient flips it, during a retry from MakeRequest. It is never reset, so one endpoint
    /// failure moves every later request on this instance to the other address until another
    /// failure flips it back.
    /// </summary>
    private bool _usePrimaryAddress = true;

    /// <summary>
    /// Gets and sets the logger to use for logging
    /// </summary>
    public ILogger<GlobalPayments> Logger { get; set; }

    /// <summary>
    /// Gets whether or not the connection supports voice approvals
    /// </summary>
    public bool AreVoiceApprovalsSupported => true;

    /// <summary>
    /// Gets whether or not the connection allows the base amount to be adjusted
    /// after it has been authorized
    /// </summary>
    public bool CanAdjustBaseAmount => false;

    /// <summary>
    /// Gets whether or not the connection supports preauthorizations
    /// </summary>
    public bool IsPreAuthSupported => false;

    /// <summary>
    /// Gets whether or not the connection supports sales
    /// </summary>
    public bool IsSaleSupported => true;

    /// <summary>
    /// Gets whether or not the connection supports void and refunds
    /// </summary>
    public bool IsVoidRefundSupported => true;

    /// <summary>
    /// Gets whether or not track 2 is required on credit card transactions
    /// </summary>
    public bool IsTrack2Required => false;

    /// <summary>
    /// Creates a new instance of the <see cref="GlobalPayments"/> class.
    /// </summary>
    public GlobalPayments(ILoggerFactory loggerFactory)
    {
        // With a null factory the NullLogger is used instead, so the LogWarning calls in the catch
        // blocks can run without a null check.
        Logger = loggerFactory?.CreateLogger<GlobalPayments>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<GlobalPayments>();
    }

    /// <summary>
    /// Makes a credit card adjustment (tip) using the given parameters.
    /// </summary>
    public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo)
    {
        // A zero tip returns true without contacting the service, so no Adjustment is sent. Any
        // nonzero tip, negative included, goes out.
        if (tip == 0) return true;

        // The cast throws InvalidCastException when a different ConnectionProperties subtype is
        // passed in; every operation in this class depends on the same cast.
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        // Assigned inside the lambda. If MakeRequest returns without throwing, the lambda has
        // completed and set this value.
        Response response = null;

        try
        {
            // The "0000.00" format pads to at least four integer digits and two decimals, with a
            // period separator: a tip of 5.5 gives "0005.50", and 12345.678 gives "12345.68". The
            // tip travels only in this extended data, never in the amount argument.
            string extData =
                $"<TipAmt>{tip.ToString("0000.00", CultureInfo.InvariantCulture)}</TipAmt><TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // The transaction is identified only by ReferenceNumber, which Sale, PreAuth,
                    // ForceCapture, PreAuthCapture or Refund saved from an earlier reply's PNRef;
                    // the card and amount fields are left empty.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Adjustment",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        transactionInfo.ReferenceNumber,
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            // Timeouts and communication failures are logged and rethrown as
            // CardProcessorCommunicationException carrying only the message. This includes an
            // EndpointNotFoundException from the retry in MakeRequest, since it derives from
            // CommunicationException. The original exception is not attached as an inner
            // exception.
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        // Result 0 is success. Codes 12 and 13 throw with the service message unchanged, while any
        // other code goes through HandleBadResult, which adds the code to the text. Reaching the
        // return statement therefore means Result was 0.
        switch (response.Result)
        {
            case 0:
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Makes a credit card batch close, ties the specified transactions together
    /// under the summary amounts given.
    /// </summary>
    public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
    {
        // Stays empty unless the reply's Result is 0.
        controlNumber = string.Empty;
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            // Only the terminal type goes in the extended data. The same "2AV" element is sent by
            // every ProcessCreditCard call in this class except VoidSale's.
            string extData =
                "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // The CaptureAll action carries only the credentials and the terminal type; no
                    // card, amount, invoice or reference field is filled.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "CaptureAll",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }


        switch (response.Result)
        {
            case 0:
                // On success the reply's AuthCode field is handed back as the control number.
                controlNumber = response.AuthCode;
                break;
            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Gets the batch summary from the credit card processor.
    /// </summary>
    public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
    {
        // Every count and total starts at zero, so any key missing from the reply leaves its field
        // at zero. BatchNumber is never filled from the reply.
        summary = new BatchSummary
        {
            BatchNumber = string.Empty,
            BatchItemCount = 0,
            NetBatchTotal = 0.0m,
            CreditPurchaseCount = 0,
            CreditPurchaseAmount = 0.0m,
            CreditReturnCount = 0,
            CreditReturnAmount = 0.0m,
            DebitPurchaseCount = 0,
            DebitPurchaseAmount = 0.0m,
            DebitReturnCount = 0,
            DebitReturnAmount = 0.0m
        };

        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            // BatchInquiry is sent through GetInfo rather than ProcessCreditCard, and it carries
            // no extended data.
            string extData = string.Empty;

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    response = client.GetInfo(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "BatchInquiry",
                        extData);
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        // Codes 12, 13 and all other non-zero codes throw before ExtData is read, so only a Result
        // of 0 fills the summary.
        switch (response.Result)
        {
            case 0:
                summary.BatchNumber = string.Empty;

                // ExtData is read as comma-separated key=value pairs:
                // "Net_Amount=12.50,Net_Count=3" sets NetBatchTotal to 12.50 and BatchItemCount to
                // 3. A pair without '=' makes data[1] throw IndexOutOfRangeException, and a
                // non-numeric value makes Parse throw FormatException. Neither exception is caught
                // here.
                string[] extDataIndex = response.ExtData.Split(',');
                foreach (string s in extDataIndex)
                {
                    string[] data = s.Split('=');
                    // Index 0 is the key and index 1 the value; for "a=b=c" the value is "b", and
                    // any text after a second '=' is dropped.
                    string value = data[1];
                    switch (data[0])
                    {
                        // The two Debit_Net keys are matched and discarded, as are unknown keys in
                        // the default branch. If a key appears twice, the later value overwrites
                        // the earlier one.
                        case "Debit_Net_Amount":
                            break;
                        case "Debit_Net_Count":
                            break;
                        case "Net_Amount":
                            summary.NetBatchTotal = decimal.Parse(value);
                            break;
                        case "Net_Count":
                            summary.BatchItemCount = int.Parse(value);
                            break;
                        case "Credit_Sale_Amount":
                            summary.CreditPurchaseAmount = decimal.Parse(value);
                            break;
                        case "Credit_Sale_Count":
                            summary.CreditPurchaseCount = int.Parse(value);
                            break;
                        case "Credit_Return_Amount":
                            summary.CreditReturnAmount = decimal.Parse(value);
                            break;
                        case "Credit_Return_Count":
                            summary.CreditReturnCount = int.Parse(value);
                            break;
                        case "Debit_Sale_Amount":
                            summary.DebitPurchaseAmount = decimal.Parse(value);
                            break;
                        case "Debit_Sale_Count":
                            summary.DebitPurchaseCount = int.Parse(value);
                            break;
                        case "Debit_Return_Amount":
                            summary.DebitReturnAmount = decimal.Parse(value);
                            break;
                        case "Debit_Return_Count":
                            summary.DebitReturnCount = int.Parse(value);
                            break;
                        default:
                            break;
                    }
                }

                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }


        return true;
    }

    /// <summary>
    /// Cancels a pre-authorization
    /// </summary>
    public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        string invoiceNumber, CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            string extData =
                "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // A Reversal sends a zero amount and the stored reference number, with no card
                    // data.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Reversal",
                        "",
                        "",
                        "",
                        "",
                        "0.00",
                        "",
                        transactionInfo.ReferenceNumber,
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        // The case order differs from the other methods, but a switch selects by value, so the
        // mapping is the same: 0 succeeds, and nothing from the reply is stored.
        switch (response.Result)
        {
            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);
            case 0:
                break;

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Captures all outstanding preauthorizations
    /// </summary>
    public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        List<CreditCardTransactionInfo> transactions)
    {
        // Always throws, in line with IsPreAuthSupported reporting false. The service's CaptureAll
        // action is sent by BatchClose instead.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returns the proper password for the given MerchantAccountType
    /// </summary>
    public static string GetPassword(MerchantAccountType merchantAccountType,
        GlobalPaymentsConnectionProperties connectionProperties)
    {
        // CardPresent uses the main credentials and CardNotPresent the e-commerce ones; any other
        // account type throws NotSupportedException. Every caller except Sale invokes this inside
        // the request lambda. There the exception passes through MakeRequest and through the
        // operation's catch blocks, because it is neither a timeout nor a communication error.
        switch (merchantAccountType)
        {
            case MerchantAccountType.CardPresent:
                return connectionProperties.Password;

            case MerchantAccountType.CardNotPresent:
                return connectionProperties.ECommercePassword;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns the proper username for the given MerchantAccountType
    /// </summary>
    public static string GetUsername(MerchantAccountType merchantAccountType,
        GlobalPaymentsConnectionProperties connectionProperties)
    {
        // Matches GetPassword case for case, so the username and password always come from the
        // same pair for a given account type.
        switch (merchantAccountType)
        {
            case MerchantAccountType.CardPresent:
                return connectionProperties.Username;

            case MerchantAccountType.CardNotPresent:
                return connectionProperties.ECommerceUsername;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Make the actual request for the supplied action
    /// </summary>
    private void MakeRequest(GlobalPaymentsConnectionProperties connectionProperties,
        Action<GlobalPaymentsSoapClient> requestAction)
    {
        // The first attempt goes to whichever address _usePrimaryAddress currently selects.
        GlobalPaymentsSoapClient client = GetSoapClient(connectionProperties);

        try
        {
            // The lambda only assigns the caller's captured response variable, so running it a
            // second time just replaces that value.
            requestAction(client);
        }
        catch (EndpointNotFoundException)
        {
            // Only EndpointNotFoundException triggers a switch. The flag flips and a new client
            // for the other address runs the same lambda once. A second failure is not caught here
            // and reaches the operation's catch blocks. Other errors, such as timeouts, never
            // cause a retry.
            client = GetSoapClient(connectionProperties, true);

            requestAction(client);
        }
    }

    /// <summary>
    /// mimics the true function to charge an un-authorized amount
    /// </summary>
    public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
        string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            // The voice approval code is placed into the AuthCode element as given, without
            // escaping, so it must not contain XML markup characters such as '<' or '&'.
            string extData = "<AuthCode>" + voiceAuthCode + "</AuthCode><TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // Force sends the card fields with the absolute amount, so -20.5 becomes
                    // "20.50".
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Force",
                        card.Number,
                        card.Expiration,
                        card.Track2,
                        card.Name,
                        Math.Abs(amount).ToString("F2", CultureInfo.InvariantCulture),
                        "",
                        "",
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        switch (response.Result)
        {
            case 0:
                // PNRef becomes ReferenceNumber, which Adjust, CancelAuthorization, VoidRefund and
                // VoidSale later send back to identify this transaction.
                transactionInfo.AuthorizationCode = response.AuthCode;
                transactionInfo.ReferenceNumber = response.PNRef;
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Gets the SOAP client used to access the web service.
    /// </summary>
    private GlobalPaymentsSoapClient GetSoapClient(
        GlobalPaymentsConnectionProperties globalPaymentsConnectionProperties, bool toggleEndPoint = false)
    {
        // Only a retry passes true. The flip therefore happens before the index is chosen, and the
        // new client targets the other address.
        if (toggleEndPoint)
        {
            _usePrimaryAddress = !_usePrimaryAddress;
        }

        // A new binding and client are built on every call. Transport security mode requires an
        // https address in Addresses.
        var binding = new BasicHttpBinding
        {
            Name = "GlobalPayments",
            Security = { Mode = BasicHttpSecurityMode.Transport }
        };

        var index = _usePrimaryAddress ? 0 : 1;

        // Addresses must hold entry 0, and entry 1 as well once a retry flips the flag. A shorter
        // list makes the indexer throw ArgumentOutOfRangeException, and an entry that is not an
        // absolute URI makes the Uri constructor throw UriFormatException.
        var endpointAddress = new EndpointAddress(new Uri(globalPaymentsConnectionProperties.Addresses[index]));

        var client = new GlobalPaymentsSoapClient(binding, endpointAddress);

        return client;
    }

    /// <summary>
    /// Handles a bad result code (throws an exception with the given messaging)
    /// </summary>
    private void HandleBadResult(Response response)
    {
        // Builds the exception text for every result code other than 0, 12 and 13.
        StringBuilder messageBuilder = new StringBuilder();

        // Without a message, the code alone is reported: Result 5 gives "Global Payments Error:
        // 5". With a message, the code is appended in parentheses with no space before them, as in
        // "Declined(5)".
        if (string.IsNullOrEmpty(response.Message))
        {
            messageBuilder.Append($"Global Payments Error: {response.Result}");
        }
        else
        {
            messageBuilder.Append(response.Message);

            messageBuilder.Append("(");
            messageBuilder.Append(response.Result.ToString());
            messageBuilder.Append(")");
        }

        // Always throws, so the break that follows each HandleBadResult call in the operations is
        // never reached.
        throw new CreditCardException(messageBuilder.ToString());
    }

    /// <summary>
    /// Gets whether or not the given card processor option is available.
    /// </summary>
    public bool HasOption(CreditProcessorOptions option)
    {
        // Reports no optional processor feature, whatever option is asked for.
        return false;
    }

    /// <summary>
    /// Makes a credit card pre-authorization using the given parameters.
    /// </summary>
    public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card,
        string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        // Stays zero unless Result is 0. A failed call leaves through an exception, so callers
        // never receive a nonzero value from a failure.
        approvedAmount = 0.0m;
        Response response = null;

        try
        {
            string extData =
                "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // Auth sends the card, purchaseAmount to two decimals, the invoice number, the
                    // ZIP code and the CVV data. Because ZipCode is read from address inside the
                    // lambda, address must not be null.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Auth",
                        card.Number,
                        card.Expiration,
                        card.Track2,
                        card.Name,
                        purchaseAmount.ToString("F2", CultureInfo.InvariantCulture),
                        invoiceNumber,
                        "",
                        address.ZipCode,
                        "",
                        cvvData,
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        switch (response.Result)
        {
            case 0:
                // The approved amount echoes purchaseAmount rather than any amount field from the
                // reply.
                approvedAmount = purchaseAmount;
                transactionInfo.AuthorizationCode = response.AuthCode;
                transactionInfo.ReferenceNumber = response.PNRef;
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        // Reached only when Result was 0, since every other branch throws. Both results are set to
        // Match without reading anything from the reply.
        transactionInfo.AvsResult = AvsResult.Match;
        transactionInfo.CvvResult = CvvResult.Match;

        return true;
    }

    /// <summary>
    /// Performs the pre-auth capture (converts an already created pre-auth to a sale)
    /// </summary>
    public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip,
        CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            string extData = "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // The capture is sent as a Force carrying only purchaseAmount and
                    // invoiceNumber; the card fields and the reference field are empty strings.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Force",
                        "",
                        "",
                        "",
                        "",
                        purchaseAmount.ToString("F2", CultureInfo.InvariantCulture),
                        invoiceNumber,
                        "",
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        switch (response.Result)
        {
            case 0:
                transactionInfo.AuthorizationCode = response.AuthCode;
                transactionInfo.ReferenceNumber = response.PNRef;
                // Marked settled on success, as Sale and Refund also do.
                transactionInfo.IsSettled = true;
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Makes a credit card refund using the given parameters.
    /// </summary>
    public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
        CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            string extData =
                "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // Return sends the card with the absolute amount, so an amount of -15 or 15
                    // both go out as "15.00".
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Return",
                        card.Number,
                        card.Expiration,
                        card.Track2,
                        card.Name,
                        Math.Abs(amount).ToString("F2", CultureInfo.InvariantCulture),
                        "",
                        "",
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        switch (response.Result)
        {
            case 0:
                transactionInfo.AuthorizationCode = response.AuthCode;
                transactionInfo.IsSettled = true;
                transactionInfo.ReferenceNumber = response.PNRef;
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Makes a credit card sale using the given parameters.
    /// </summary>
    public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData,
        CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        approvedAmount = 0.0m;
        Response response = null;

        try
        {
            // The amount is formatted with "F2" under the invariant culture, so the decimal
            // separator is always a period, as in "12.50".
            string amountString = amount.ToString("F2", CultureInfo.InvariantCulture);

            string extData =
                "<TermType>2AV</TermType>";

            // Credentials are resolved before MakeRequest, so an unsupported account type throws
            // NotSupportedException before any client is built, and both attempts share the same
            // values.
            string username = GetUsername(merchantAccountType, gpConnectionProperties);
            string password = GetPassword(merchantAccountType, gpConnectionProperties);

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    response = client.ProcessCreditCard(
                        username,
                        password,
                        "Sale",
                        card.Number,
                        card.Expiration,
                        card.Track2,
                        card.Name,
                        amountString,
                        invoiceNumber,
                        "",
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        switch (response.Result)
        {
            case 0:
                transactionInfo.AuthorizationCode = response.AuthCode;
                transactionInfo.ReferenceNumber = response.PNRef;
                // HostCode is kept as AcquirerReferenceData; Sale is the only operation here that
                // stores it.
                transactionInfo.AcquirerReferenceData = response.HostCode;
                transactionInfo.IsSettled = true;
                // The approved amount is the requested amount. AVS and CVV are set to Match inside
                // the success case, without any field from the reply, whereas PreAuth sets them
                // after the switch.
                approvedAmount = amount;
                transactionInfo.AvsResult = AvsResult.Match;
                transactionInfo.CvvResult = CvvResult.Match;
                break;

            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Voids a credit card refund made in an earlier batch.
    /// </summary>
    public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            string extData =
                "<TermType>2AV</TermType>";

            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // Void sends a zero amount, the invoice number and the stored reference, plus
                    // the TermType extended data.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Void",
                        "",
                        "",
                        "",
                        "",
                        "0.00",
                        invoiceNumber,
                        transactionInfo.ReferenceNumber,
                        "",
                        "",
                        "",
                        extData)
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        // As in CancelAuthorization, nothing from the reply is stored on success; only the
        // exception paths use it.
        switch (response.Result)
        {
            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);
            case 0:
                break;

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }

    /// <summary>
    /// Voids a credit card sale. This will only work for transactions which are not yet included in a close batch message to the card processor. 
    /// Search for transactions by the seller’s invoice number, with a 0.00 amount. 
    /// </summary>
    public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
        string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
    {
        GlobalPaymentsConnectionProperties gpConnectionProperties =
            (GlobalPaymentsConnectionProperties)connectionProperties;
        Response response = null;

        try
        {
            MakeRequest(gpConnectionProperties,
                (client =>
                {
                    // The same Void request as VoidRefund, except that the final extended-data
                    // argument is an empty string.
                    response = client.ProcessCreditCard(
                        GetUsername(merchantAccountType, gpConnectionProperties),
                        GetPassword(merchantAccountType, gpConnectionProperties),
                        "Void",
                        "",
                        "",
                        "",
                        "",
                        "0.00",
                        invoiceNumber,
                        transactionInfo.ReferenceNumber,
                        "",
                        "",
                        "",
                        "")
                    ;
                }));
        }
        catch (TimeoutException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }
        catch (CommunicationException ex)
        {
            Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

            throw new CardProcessorCommunicationException(ex.Message);
        }

        // Same mapping as VoidRefund: 0 returns true, and any other code throws before the return.
        switch (response.Result)
        {
            case 12:
                throw new CreditCardException(response.Message);

            case 13:
                throw new CreditCardException(response.Message);
            case 0:
                break;

            default:
                HandleBadResult(response);
                break;
        }

        return true;
    }
}
