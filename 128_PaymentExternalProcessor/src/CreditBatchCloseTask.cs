/*
 * Settles and closes the end-of-day credit card batch for the current location, one merchant
 * account at a time. Execute builds the connection properties and the processor from settings,
 * returns early when there is no processor or the processor closes batches itself, then reads the
 * provider's settings and calls Close for the Primary account and, when it is configured and not
 * shared, for the ECommerce account. Close first totals the business date's credit payments with
 * ProcessCreditPayments. For worldpay, tsys and dramemex it then captures each unsettled payment
 * through SettlePayment, and where a batch call is made it requests a BatchSummary, compares it
 * with the computed totals and calls BatchClose. The failure count, the capture list and the drawn
 * transaction numbers live on the instance and build up across both Close calls of one Execute;
 * callers read them afterwards through Captures and MerchantAccountTransactionNumbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common.Structures.CreditProcessor;
using Pos;
using Pos.Auditing;
using Pos.Client;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Events.Data;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.Windows;
using CardType = Syrator.Credit.CardType;
using CreditProcessorOptions = Syrator.Credit.CreditProcessorOptions;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Holds the state of one batch-close run. The failure counter and capture list are never
    /// cleared, so an instance's results reflect everything done since it was constructed.
    /// </summary>
    internal class CreditBatchCloseTask
    {
        private const  string                               LastCloseBusinessDateKey    = "LastCloseBusinessDate{0}";
        /// <summary>
        /// Incremented only by ReportSettleFailure, which runs when ignoreFailures lets a capture
        /// error pass. Close reads it to build the audit details and, on the non-capturing path, to
        /// decide whether the batch may be closed.
        /// </summary>
        private        int                                  _captureFailureCount;
        /// <summary>
        /// Created on the first successful capture, so Captures returns null when nothing was
        /// captured.
        /// </summary>
        private        List<BatchCloseCapture>              _captures;
        private        ConnectionProperties                 _connectionProperties;
        private        GroupDomain                          _customerPortalDomain;
        private readonly ProcessorSettings                  _globalProcessorSettings;
        /// <summary>
        /// Set in Execute from the TransactionNumbersArePerTerminal option. When true, each
        /// processor call records the terminal transaction number it used, whether the call
        /// succeeds or throws a CreditCardException.
        /// </summary>
        private        bool                                 _hasUniqueTransactionNumber;
        /// <summary>
        /// Passed to GetInvoiceNumber. It is set only for worldpay, tsys and dramemex and otherwise
        /// keeps its default of false.
        /// </summary>
        private        bool                                 _includeBusinessDate;
        /// <summary>
        /// When true, settle and close errors are logged and audited but not rethrown, so the run
        /// carries on with the next payment or account.
        /// </summary>
        private readonly bool                               _ignoreFailures;
        private readonly Guid                               _locationId;
        private readonly string                             _locationName;
        private readonly ILogger<CreditBatchCloseTask> _logger;
        private readonly ILoggerFactory                     _loggerFactory;
        public readonly  IIntegrationSettingsFactory         _integrationSettingsFactory;
        /// <summary>
        /// Created by Execute only in the dramemex and vantiv cases; it stays null for other
        /// providers.
        /// </summary>
        private        MerchantAccountTransactionNumbers    _merchantAccountTransactionNumbers;
        private        GroupDomain                          _mobileDomain;
        private        IProcessCreditCards                  _processor;
        private readonly DataSet                            _state;
        /// <summary>
        /// Provider name resolved once in the constructor; Close and SettlePayment compare it
        /// case-insensitively to pick their paths.
        /// </summary>
        private readonly string                            processorType;

        /// <summary>
        /// Order and payment or deposit ids that SettlePayment captured successfully; null when no
        /// capture succeeded.
        /// </summary>
        internal List<BatchCloseCapture> Captures
        {
            get
            {
                return _captures;
            }
        }

        /// <summary>
        /// Static shared client. The constructor also casts this same object to DataSet to reach
        /// orders, tenders and the business date.
        /// </summary>
        private static ClientInterface ClientInterface
        {
            get
            {
                return PosWindowsClient.ClientInterface;
            }
        }

        /// <summary>
        /// Terminal transaction numbers drawn during the run, including those for calls that failed
        /// with a CreditCardException.
        /// </summary>
        internal MerchantAccountTransactionNumbers MerchantAccountTransactionNumbers
        {
            get
            {
                return _merchantAccountTransactionNumbers;
            }
        }

        /// <summary>
        /// Reads the location identity and processor settings from the shared client at
        /// construction time, so they stay fixed for the life of the task. The processor type is
        /// resolved here, but the processor itself is created later in Execute. Throws
        /// ArgumentNullException when the logger factory or the settings factory is null.
        /// </summary>
        public CreditBatchCloseTask( bool ignoreFailures, ILoggerFactory loggerFactory, IIntegrationSettingsFactory integrationSettingsFactory )
        {
            // The client interface object is also the state DataSet; the cast throws
            // InvalidCastException if it is not one.
            _state = (DataSet)ClientInterface;
            _globalProcessorSettings = ClientInterface.GlobalSettings.Payments.Processor;
            _ignoreFailures = ignoreFailures;
            _locationId = _state.LocationId;
            _locationName = _state.LocationSystemName;
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException( nameof ( loggerFactory ) );
            _logger = _loggerFactory.CreateLogger<CreditBatchCloseTask>();
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException( nameof( integrationSettingsFactory ) );
            processorType = _integrationSettingsFactory.GetCreditProviderName( PosWindowsClient.ClientInterface.Settings );
        }

        /// <summary>
        /// Appends one account-type and number pair. Duplicates are not filtered, and the list must
        /// already exist, which Execute ensures only for dramemex and vantiv.
        /// </summary>
        private void AddMerchantAccountTransactionNumber(MerchantAccountType accountType, short transactionNumber )
        {
            MerchantAccountTransactionNumber merchantAccountTransactionNumber = new MerchantAccountTransactionNumber( accountType, transactionNumber );
            _merchantAccountTransactionNumbers.Add( merchantAccountTransactionNumber );
        }
        
        /// <summary>
        /// Runs one batch close for a merchant account. When allPayments is true, the account-type
        /// filters in ProcessCreditPayments and SettlePayment are bypassed, so a single Primary
        /// close covers payments of both accounts when Execute found them shared.
        /// </summary>
        private void Close( MerchantAccountType merchantAccountType, bool allPayments )
        {
            string str = $"Starting Credit Batch Close Process: Location = {_state.LocationSystemName}, Merchant Account Type = {merchantAccountType}";
            _logger?.LogDebug( str );
            // The totals are computed before any capture runs in this call. They feed the capture
            // log lines on the worldpay and dramemex path and the comparison in
            // ValidateBatchSummary.
            CreditBatchCloseTask.CalculatedPaymentData calculatedPaymentData = ProcessCreditPayments( merchantAccountType, allPayments );
            // batchIsEmpty marks "the processor reports an empty batch", and closeBatch marks "proceed to
            // BatchSummary and BatchClose". Each path below clears or sets these so that exactly
            // one LogCloseCreditBatch success audit is written per call, unless an exception
            // escapes.
            bool batchIsEmpty = false;
            // Becomes the Details of the success audit. On a path where nothing assigns it, the
            // audit carries null details.
            string updateData = null;
            bool closeBatch = true;
            try
            {
                // Capturing processors: every eligible credit payment of the business date is
                // captured one by one before any batch decision. A failure that is not ignored
                // throws out of this loop into the handlers below.
                if ( ( processorType?.Equals( "worldpay", StringComparison.InvariantCultureIgnoreCase ) ?? false ) || ( processorType?.Equals( "tsys", StringComparison.InvariantCultureIgnoreCase ) ?? false ) || ( processorType?.Equals( "dramemex", StringComparison.InvariantCultureIgnoreCase ) ?? false ) )
                {
                    // Orders whose future-order part was cancelled are skipped; a CancelledTime
                    // equal to DateTime.MinValue counts as not cancelled.
                    foreach ( Order order in _state.Orders.Values.Where( i => i.FutureOrder == null || i.FutureOrder.CancelledTime == DateTime.MinValue ) )
                    {
                        // Selects payments that are not deleted, not settled, have a real card
                        // type, belong to the current business date and have the default source.
                        // The account-type filter is applied inside SettlePayment.
                        using ( IEnumerator<CreditCardPayment> enumerator = order.Payments.OfType<CreditCardPayment>().Where( i => !i.Deleted && !i.IsSettled && i.CardType != CardType.None && i.BusinessDate == ( DateTime? ) _state.BusinessDate && i.Source == PaymentSource.Default ).GetEnumerator() )
                            while ( enumerator.MoveNext() )
                            {
                                CreditCardPayment payment = enumerator.Current;
                                // A payment that came from a deposit is skipped when the order
                                // holds a reversal of that deposit, so a deposit that was taken
                                // back is not captured.
                                if ( !payment.WasDeposit || !order.Deposits.Any( i => i.IsReversal && i.OriginalOrderDepositId == payment.DepositId ) )
                                    SettlePayment( payment, 0, order, merchantAccountType, allPayments );
                            }
                        // Second pass over deposits that are not deleted, not applied and not
                        // reversals, with credit payments of the current business date. The
                        // deposit id is passed so that the capture record names the deposit rather
                        // than the payment.
                        foreach ( OrderDeposit deposit in order.Deposits.Where( i => !i.Deleted && !i.Applied && !i.IsReversal && i.Payment is CreditCardPayment && i.Payment.BusinessDate == _state.BusinessDate && i.Payment.Source == PaymentSource.Default ) )
                        {
                            CreditCardPayment payment = ( CreditCardPayment ) deposit.Payment;
                            // Skips a deposit payment that is already settled.
                            if ( !payment.IsSettled )
                                SettlePayment( payment, deposit.Id, order, merchantAccountType, allPayments );
                        }
                    }
                    // For worldpay and dramemex, capturing the payments is the whole settlement
                    // and no batch close call is made. tsys continues on to BatchSummary and
                    // BatchClose.
                    if ( ( processorType?.Equals( "worldpay", StringComparison.InvariantCultureIgnoreCase ) ?? false ) || ( processorType?.Equals( "dramemex", StringComparison.InvariantCultureIgnoreCase ) ?? false ) )
                    {
                        str = "Location " + _locationName + ", Batches are not closed with " + processorType + ".";
                        _logger?.LogInformation( str );
                        str = string.Format( "Location {0}, Captured {1} ", ( object ) _locationName, ( object ) calculatedPaymentData.CalculatedCreditPurchaseCount ) + string.Format( "Sales for {0:C}", ( object ) calculatedPaymentData.CalculatedCreditPurchaseAmount );
                        _logger?.LogInformation( str );
                        str = string.Format( "Location {0}, Captured {1} ", ( object ) _locationName, ( object ) calculatedPaymentData.CalculatedCreditReturnCount ) + string.Format( "Returns for {0:C}", ( object ) calculatedPaymentData.CalculatedCreditReturnAmount );
                        _logger?.LogInformation( str );
                        if ( _captureFailureCount == 0 )
                            updateData = "All transactions settled";
                        else
                            updateData = string.Format( "{0} transactions failed to settle", ( object ) _captureFailureCount );
                        closeBatch = false;
                    }
                }
                else if ( !_ignoreFailures && _captureFailureCount > 0 )
                {
                    // Non-capturing processors refuse to close when captures failed and failures
                    // are not ignored. The success audit is still written with this text as
                    // details.
                    updateData = string.Format( "Batch not closed; {0} transactions failed to settle.", ( object ) _captureFailureCount );
                    str = "Location " + _locationName + ", Batch was not closed due to failed settlements.";
                    _logger?.LogInformation( str );
                    closeBatch = false;
                }
                if ( closeBatch )
                {
                    BatchSummary batchSummary;
                    // With no payment, GetTransactionInfo returns a new info and draws no number.
                    // Any number recorded afterwards is whatever TerminalTransactionNumber holds
                    // after the processor call.
                    CreditCardTransactionInfo transactionInfo = GetTransactionInfo( merchantAccountType );
                    try
                    {
                        _processor.BatchSummary( merchantAccountType, _connectionProperties, transactionInfo, out batchSummary );
                        if ( _hasUniqueTransactionNumber )
                            AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                    }
                    catch ( CreditCardException )
                    {
                        // The number is recorded even when the summary call fails, then the
                        // exception is rethrown to the outer handlers so that HandleCloseException
                        // audits the failure.
                        if ( _hasUniqueTransactionNumber )
                            AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                        throw;
                    }
                    str = string.Format( "Location: {0}\nBatch Number: {1}\nBatch Item Count: {2}\nNet Batch Total: {3}\nCredit Purchase Amount: {4}\n Credit Purchase Amount: {5}\nCredit Return Amount: {6}\nCredit Return Amount: {7}\nDebit Purchase Amount: {8}\n Debit Purchase Amount: {9}\nDebit Return Amount: {10}\nDebit Return Amount: {11}\n", ( object ) _locationName, ( object ) batchSummary.BatchNumber, ( object ) batchSummary.BatchItemCount, ( object ) batchSummary.NetBatchTotal.ToString( "C" ), ( object ) batchSummary.CreditPurchaseCount, ( object ) batchSummary.CreditPurchaseAmount.ToString( "C" ), ( object ) batchSummary.CreditReturnCount, ( object ) batchSummary.CreditReturnAmount.ToString( "C" ), ( object ) batchSummary.DebitPurchaseCount, ( object ) batchSummary.DebitPurchaseAmount.ToString( "C" ), ( object ) batchSummary.DebitReturnCount, ( object ) batchSummary.DebitReturnAmount.ToString( "C" ) );
                    _logger?.LogDebug( str );
                    // The batch is treated as non-empty when any summary figure is positive, or
                    // when deleted items were counted and the computed net total is zero. Example:
                    // all summary figures 0, one deleted settled item and nothing else gives
                    // DeletedItemCount 1 and net 0.00, so BatchClose still runs. All zeros with no
                    // deleted items sets batchIsEmpty instead.
                    if ( batchSummary.NetBatchTotal > 0.0M || batchSummary.BatchItemCount > 0 || batchSummary.CreditPurchaseAmount > 0.0M || batchSummary.CreditPurchaseCount > 0 || batchSummary.CreditReturnAmount > 0.0M || batchSummary.CreditReturnCount > 0 || batchSummary.DebitPurchaseAmount > 0.0M || batchSummary.DebitPurchaseCount > 0 || batchSummary.DebitReturnAmount > 0.0M || batchSummary.DebitReturnCount > 0 || calculatedPaymentData.DeletedItemCount != 0 && calculatedPaymentData.CalculatedNetBatchTotal == 0.0M )
                    {
                        // Only logs mismatches; an out-of-balance summary does not stop the close.
                        ValidateBatchSummary( batchSummary, calculatedPaymentData, merchantAccountType );
                        // A fresh info is taken for the close call, so its number is separate from
                        // the one used by the summary.
                        transactionInfo = GetTransactionInfo( merchantAccountType );
                        string batchControlNumber;
                        try
                        {
                            _processor.BatchClose( merchantAccountType, _connectionProperties, batchSummary, transactionInfo, out batchControlNumber );
                            if ( _hasUniqueTransactionNumber )
                                AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                        }
                        catch ( CreditCardException )
                        {
                            if ( _hasUniqueTransactionNumber )
                                AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                            throw;
                        }
                        str = "Location " + _locationName + ", Batch Control Number: " + batchControlNumber;
                        _logger?.LogDebug( str );
                        // When no control number comes back, updateData is still null here. The +=
                        // below then yields only the failure text, since string concatenation
                        // treats null as empty.
                        if ( batchControlNumber != null )
                            updateData = "Batch Control Number=" + batchControlNumber;
                        if ( _captureFailureCount > 0 )
                            updateData += string.Format( "; {0} transactions failed to settle.", ( object ) _captureFailureCount );
                    }
                    else
                        batchIsEmpty = true;
                }
                // Exactly one success audit is written here: the fixed zero-batch text for an
                // empty batch, or updateData otherwise.
                if ( batchIsEmpty )
                {
                    str = "Location " + _locationName + ", All Batch Amounts and Totals are ZERO. No settlement will be performed.";
                    _logger?.LogInformation( str );
                    LogCloseCreditBatch( _locationId, merchantAccountType, true, "All Batch Amounts and Totals are ZERO. No settlement will be performed.");
                }
                else
                    LogCloseCreditBatch( _locationId, merchantAccountType, true, updateData );
            }
            catch ( CardProcessorCommunicationException ex )
            {
                // All three handlers call the same method, which checks the exception type itself.
                // A bare throw keeps the original stack trace when failures are not ignored.
                if ( !HandleCloseException( ( Exception ) ex, merchantAccountType ) )
                    throw;
            }
            catch ( CreditCardException ex )
            {
                if ( !HandleCloseException( ( Exception ) ex, merchantAccountType ) )
                    throw;
            }
            catch ( Exception ex )
            {
                if ( !HandleCloseException( ex, merchantAccountType ) )
                    throw;
            }
        }

        /// <summary>
        /// The audit is built before the capture so that FinalizeSettleAudit can complete it on any
        /// outcome. Its amount includes the tip, for example 20.00 plus a 3.00 tip audits 23.00.
        /// </summary>
        private CreditCardAudit CreateSettleAudit( Order order, CreditCardPayment payment, CreditCardTransactionInfo transactionInfo )
        {
            Tender tender = _state.Tenders[payment.TenderId];
            decimal amount = payment.Amount + payment.TipAmount;
            return CreditCardAuditHelper.CreateAudit( "Server", "System", order, tender.CardType, payment.MaskedCardNumber, payment.CardHolderName, payment.AccountType, CreditCardAuditEventType.Settle, amount, transactionInfo, null, cardPresent: payment.CardPresent );
        }

        /// <summary>
        /// Entry point. It sets the processor and connection fields that Close and SettlePayment
        /// depend on, then runs up to two closes, Primary first and then ECommerce.
        /// </summary>
        internal void Execute()
        {
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            CreditHelper creditHelper = new CreditHelper();
            // Connection properties are built from the location, group and global processor
            // settings and reused by every processor call in the run.
            _connectionProperties = creditHelper.GetProcessorConnectionProperties( clientInterface.Settings, _integrationSettingsFactory, clientInterface.GroupSettings.ProcessorSettings, clientInterface.GlobalSettings.Payments.Processor );
            _processor = CreditProcessorFactory.Create( processorType, _loggerFactory );
            ILogger<CreditBatchCloseTask> logger = _logger;
            logger?.LogDebug( $"CreditProcessor - CreditBatchCloseTask - Execute:\nAutoBatchClose: {_processor?.HasOption(CreditProcessorOptions.AutoBatchClose)}" );
            // No close is attempted and no audit is written when no processor was created or the
            // processor closes batches on its own.
            if ( _processor == null || ( _processor?.HasOption( CreditProcessorOptions.AutoBatchClose ) ?? false ) )
                return;
            // Must be set before any Close, since GetTransactionInfo and every processor call
            // branch on it.
            _hasUniqueTransactionNumber = _processor.HasOption( CreditProcessorOptions.TransactionNumbersArePerTerminal );
            logger?.LogDebug( "Processor Type = " + processorType );
            if ( ( processorType?.Equals( "worldpay", StringComparison.InvariantCultureIgnoreCase ) ?? false ) || ( processorType?.Equals( "tsys", StringComparison.InvariantCultureIgnoreCase ) ?? false ) || ( processorType?.Equals( "dramemex", StringComparison.InvariantCultureIgnoreCase ) ?? false ) )
            {
                // The group domains for 1000 and 1001 are used only by SettlePayment. There they
                // are used for dramemex, to fill WebsiteURL for customer portal and mobile
                // orders.
                _customerPortalDomain = ClientInterface.GetGroupDomainByLocation( 1000 );
                _mobileDomain = ClientInterface.GetGroupDomainByLocation( 1001 );
                _includeBusinessDate = _processor.HasOption( CreditProcessorOptions.IncludeBusinessDateInHost );
            }
            // An unrecognised provider name throws NotSupportedException after the processor has
            // already been created.
            switch ( processorType.ToLower() )
            {
            case "dramemex":
                _merchantAccountTransactionNumbers = new MerchantAccountTransactionNumbers();
                DrameMexCreditSettings creditSettings1 = _integrationSettingsFactory.GetCreditSettings<DrameMexCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( DrameMexCreditSettings ) );
                // dramemex treats the accounts as shared only when both the Datawire ID and the
                // terminal ID match. In that case one Primary close with allPayments covers
                // everything and the ECommerce close is skipped. The same pattern applies to every
                // case below.
                bool dramemexAccountsShared = creditSettings1.DatawireId == creditSettings1.ECommerceDatawireId ? creditSettings1.TerminalId == creditSettings1.ECommerceTerminalId : false;
                // A Primary close runs only when a primary merchant id is configured. With shared
                // accounts it takes all payments, so the ECommerce payments are settled in the
                // same batch.
                if ( !string.IsNullOrEmpty( creditSettings1.MerchantId ) )
                    Close( MerchantAccountType.Primary, dramemexAccountsShared );
                // The ECommerce close is skipped when it has no merchant id of its own or when it
                // shares the primary account, so that the same batch is not closed twice.
                if ( string.IsNullOrEmpty( creditSettings1.ECommerceMerchantId ) || dramemexAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            case "heartland":
                HeartlandCreditSettings creditSettings2 = _integrationSettingsFactory.GetCreditSettings<HeartlandCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( HeartlandCreditSettings ) );
                // Heartland accounts count as shared when the two usernames are equal, for example
                // both set to the same login, which then gives a single Primary close with
                // allPayments true.
                bool heartlandAccountsShared = creditSettings2.ECommerceUsername == creditSettings2.Username;
                if ( !string.IsNullOrEmpty( creditSettings2.Username ) )
                    Close( MerchantAccountType.Primary, heartlandAccountsShared );
                if ( string.IsNullOrEmpty( creditSettings2.ECommerceUsername ) || heartlandAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            case "mercury":
                MercuryCreditSettings creditSettings3 = _integrationSettingsFactory.GetCreditSettings<MercuryCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( MercuryCreditSettings ) );
                // Mercury accounts count as shared when the two merchant ids are equal.
                bool mercuryAccountsShared = creditSettings3.ECommerceMerchantId == creditSettings3.MerchantId;
                if ( !string.IsNullOrEmpty( creditSettings3.MerchantId ) )
                    Close( MerchantAccountType.Primary, mercuryAccountsShared );
                if ( string.IsNullOrEmpty( creditSettings3.ECommerceMerchantId ) || mercuryAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            case "tsys":
                TsysCreditSettings creditSettings4 = _integrationSettingsFactory.GetCreditSettings<TsysCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( TsysCreditSettings ) );
                // Tsys accounts count as shared when the two device ids are equal.
                bool tsysAccountsShared = creditSettings4.DeviceId == creditSettings4.ECommerceDeviceId;
                if ( !string.IsNullOrEmpty( creditSettings4.DeviceId ) )
                    Close( MerchantAccountType.Primary, tsysAccountsShared );
                if ( string.IsNullOrEmpty( creditSettings4.ECommerceDeviceId ) || tsysAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            case "vantiv":
                _merchantAccountTransactionNumbers = new MerchantAccountTransactionNumbers();
                VantivCreditSettings creditSettings5 = _integrationSettingsFactory.GetCreditSettings<VantivCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( VantivCreditSettings ) );
                // Vantiv accounts count as shared when the two merchant ids are equal.
                bool vantivAccountsShared = creditSettings5.MerchantId == creditSettings5.ECommerceMerchantId;
                if ( !string.IsNullOrEmpty( creditSettings5.MerchantId ) )
                    Close( MerchantAccountType.Primary, vantivAccountsShared );
                if ( string.IsNullOrEmpty( creditSettings5.ECommerceMerchantId ) || vantivAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            case "worldpay":
                WorldPayCreditSettings creditSettings6 = _integrationSettingsFactory.GetCreditSettings<WorldPayCreditSettings>( PosWindowsClient.ClientInterface.Settings, typeof( WorldPayCreditSettings ) );
                // Worldpay accounts count as shared only when both the store id and the terminal
                // id match their ECommerce values.
                bool worldpayAccountsShared = creditSettings6.ECommerceStoreId == creditSettings6.StoreId ? creditSettings6.ECommerceTerminalId == creditSettings6.TerminalId : false;
                // Worldpay needs both a store id and a terminal id before a close is attempted for
                // an account.
                if ( !string.IsNullOrEmpty( creditSettings6.StoreId ) && !string.IsNullOrEmpty( creditSettings6.TerminalId ) )
                    Close( MerchantAccountType.Primary, worldpayAccountsShared );
                if ( string.IsNullOrEmpty( creditSettings6.ECommerceStoreId ) || string.IsNullOrEmpty( creditSettings6.ECommerceTerminalId ) || worldpayAccountsShared )
                    break;
                Close( MerchantAccountType.ECommerce, false );
                break;
            default:
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Completes the settle audit with the outcome and hands it to the client as a one-item
        /// list.
        /// </summary>
        private void FinalizeSettleAudit( CreditCardAudit audit, CreditCardTransactionInfo transactionInfo, Exception exception )
        {
            CreditCardAuditHelper.FinalizeAudit( audit, exception, transactionInfo, i => ClientInterface.AddAudits( new List<Audit> { i } ) );
        }

        /// <summary>
        /// Without a payment it returns an empty info for batch-level calls. With a payment it
        /// copies the payment's transaction data and stamps the current terminal id.
        /// </summary>
        private CreditCardTransactionInfo GetTransactionInfo( MerchantAccountType merchantAccountType, CreditCardPayment payment = null )
        {
            if ( payment == null )
                return new CreditCardTransactionInfo();
            CreditCardTransactionInfo transactionInfo = Pos.State.CreditHelper.GetTransactionInfo( payment );
            int currentTerminalId = ClientInterface.CurrentTerminalId;
            transactionInfo.TerminalId = currentTerminalId;
            if ( _hasUniqueTransactionNumber )
            {
                // Draws the next per-terminal number for the given account type and terminal.
                transactionInfo.TerminalTransactionNumber = _state.GetNextMerchantAccountTransactionNumber( merchantAccountType, currentTerminalId );
                // Lets the processor draw a replacement number later; the lambda captures the same
                // account type and terminal id as the first draw.
                transactionInfo.UpdateTerminalTransactionNumberAction = () => transactionInfo.TerminalTransactionNumber = _state.GetNextMerchantAccountTransactionNumber( merchantAccountType, currentTerminalId );
            }
            return transactionInfo;
        }

        /// <summary>
        /// Writes a failure CloseBatch audit for every exception and returns true only when
        /// failures are ignored, which tells Close to swallow the exception. Communication errors
        /// get a user-facing message as details; other exceptions use their Message.
        /// </summary>
        private bool HandleCloseException( Exception exception, MerchantAccountType accountType )
        {
            if ( exception is CardProcessorCommunicationException )
            {
                if ( _ignoreFailures )
                {
                    string message = "Communication Exception closing Credit Batch";
                    string str = $"Location {_locationName}, Batch = {accountType}" + ", " + message;
                    _logger?.LogError( str );
                }
                LogCloseCreditBatch( _locationId, accountType, false, UserMessage.GetForException( exception ) );
                return _ignoreFailures;
            }
            if ( exception is CreditCardException )
            {
                if ( _ignoreFailures )
                {
                    string str = $"Location {_locationName}, Batch = {accountType}, Processor Exception during EOD";
                    _logger?.LogError( exception, str );
                }
                LogCloseCreditBatch( _locationId, accountType, false, exception.Message );
                return _ignoreFailures;
            }
            if ( _ignoreFailures )
            {
                string str = "Unexpected Exception closing Credit Batch" + $"Location '{_locationName}', Batch = {accountType} ";
                _logger?.LogError( exception, str );
            }
            LogCloseCreditBatch( _locationId, accountType, false, exception.Message );
            return _ignoreFailures;
        }

        /// <summary>
        /// Builds a CloseBatch audit stamped with the Server terminal, the System user and the
        /// current UTC time, and adds it through the shared client.
        /// </summary>
        private void LogCloseCreditBatch( Guid locationId, MerchantAccountType accountType, bool success, string details )
        {
            var creditCardAudit = new CreditCardAudit 
            { 
                AccountType = accountType, 
                Details = details, 
                EventType = CreditCardAuditEventType.CloseBatch, 
                Result = success ? CreditCardAuditResult.Success : CreditCardAuditResult.Fail,
                Terminal = "Server", 
                Time = DateTime.UtcNow, 
                User = "System" 
            };

            var audits = new List<Audit>(new[] {creditCardAudit});
            ClientInterface.AddAudits(audits);
        }

        /// <summary>
        /// Computes the totals the batch should hold. Deposit-backed credit payments accepted on
        /// the business date are collected first, then direct credit payments of that date that
        /// were not already collected, and the list is then tallied for the merchant account.
        /// </summary>
        private CreditBatchCloseTask.CalculatedPaymentData ProcessCreditPayments( MerchantAccountType merchantAccountType, bool allPayments )
        {
            CreditBatchCloseTask.CalculatedPaymentData paymentData = new CreditBatchCloseTask.CalculatedPaymentData();
            List<CreditBatchCloseTask.PaymentData> paymentDataList = new List<CreditBatchCloseTask.PaymentData>();
            
            DateTime businessDate = _state.BusinessDate;
            foreach ( Order order in _state.Orders.Values.Where( i => i.FutureOrder == null || i.FutureOrder.CancelledTime == DateTime.MinValue ) )
            {
                // Payment ids seen through deposits. The second loop excludes them so that a
                // payment is not counted twice.
                HashSet<int> depositPaymentIds = new HashSet<int>();
                // Selects deposits accepted on the current business date with the default payment
                // source; the tender check below keeps only credit ones.
                foreach (OrderDeposit deposit in order.Deposits.Cast<OrderDeposit>().Where(i => i.BusinessDateAccepted == businessDate && i.Payment.Source == PaymentSource.Default))
                {
                    OrderDeposit orderDeposit = deposit;
                    // Deposits whose tender is missing or is not a credit tender are ignored.
                    Tender tender = _state.Tenders.GetById( orderDeposit.TenderId );
                    if (tender != null && tender.Type == TenderType.Credit)
                    {
                        CreditCardPayment payment = (CreditCardPayment) orderDeposit.Payment;
                        if (allPayments || payment.AccountType == merchantAccountType)
                        {
                            // The id is recorded before the refund check, so a reversal skipped
                            // below is also kept out of the direct-payment loop.
                            depositPaymentIds.Add(orderDeposit.Payment.Id);
                            bool refund = false;
                            // A nonzero OriginalOrderDepositId marks a reversal. It counts as a
                            // refund only when the original deposit was accepted on the same
                            // business date; otherwise it is left out. Single throws
                            // InvalidOperationException if the original deposit is not on the
                            // order.
                            if (orderDeposit.OriginalOrderDepositId != 0)
                            {
                                if (order.Deposits.Single(i => i.Id == orderDeposit.OriginalOrderDepositId).BusinessDateAccepted != businessDate)
                                    continue;
                                refund = true;
                            }
                            CreditBatchCloseTask.PaymentData paymentDatum = new CreditBatchCloseTask.PaymentData()
                            {
                                IsDeleted = orderDeposit.Deleted,
                                IsRefunded = refund,
                                OrderId = order.Id,
                                Payment = orderDeposit.Payment as CreditCardPayment
                            };
                            paymentDataList.Add(paymentDatum);
                        }
                    }
                }
                // Direct credit payments of the business date with the default source that were
                // not already counted through a deposit.
                foreach (CreditCardPayment payment in order.Payments.OfType<CreditCardPayment>()
                    .Where(i => i.BusinessDate == (DateTime?) businessDate &&
                                !depositPaymentIds.Contains(i.Id) && i.Source == PaymentSource.Default))
                {
                    CreditBatchCloseTask.PaymentData paymentDatum = new CreditBatchCloseTask.PaymentData()
                    {
                        IsDeleted = payment.Deleted,
                        IsRefunded = payment.IsRefund,
                        OrderId = order.Id,
                        Payment = payment
                    };
                    paymentDataList.Add(paymentDatum);
                }
            }
            // The account filter is applied again here because direct payments were collected
            // without it.
            foreach ( CreditBatchCloseTask.PaymentData paymentDatum in paymentDataList )
            {
                if ( allPayments || paymentDatum.Payment.AccountType == merchantAccountType )
                {
                    if ( paymentDatum.IsDeleted )
                    {
                        // Deleted items add nothing to the totals; they are counted only when
                        // refunded or already settled, and Close uses this count in its
                        // empty-batch test.
                        if ( paymentDatum.IsRefunded || paymentDatum.Payment.IsSettled )
                            ++paymentData.DeletedItemCount;
                    }
                    else
                    {
                        ++paymentData.CalculatedBatchItemCount;
                        // Net adds the signed amount plus tip while return amounts use the
                        // absolute value. Example: a 50.00 sale with a 5.00 tip and a refund
                        // stored as -20.00 gives net 35.00, purchases 55.00 and returns 20.00.
                        paymentData.CalculatedNetBatchTotal += ( paymentDatum.Payment.Amount + paymentDatum.Payment.TipAmount );
                        if ( paymentDatum.IsRefunded )
                        {
                            ++paymentData.CalculatedCreditReturnCount;
                            paymentData.CalculatedCreditReturnAmount += Math.Abs( paymentDatum.Payment.Amount + paymentDatum.Payment.TipAmount );
                        }
                        else
                        {
                            ++paymentData.CalculatedCreditPurchaseCount;
                            paymentData.CalculatedCreditPurchaseAmount += ( paymentDatum.Payment.Amount + paymentDatum.Payment.TipAmount );
                        }
                    }
                }
            }
            return paymentData;
        }

        /// <summary>
        /// Captures one payment with the processor and records the result. A payment for another
        /// account is ignored unless allPayments is set.
        /// </summary>
        private void SettlePayment( CreditCardPayment payment, int depositId, Order order, MerchantAccountType merchantAccountType, bool allPayments )
        {
            if ( !allPayments && payment.AccountType != merchantAccountType )
                return;
            // The info and its number are drawn using the payment's own account type, while the
            // capture and the recorded number use the account being closed.
            CreditCardTransactionInfo transactionInfo = GetTransactionInfo( payment.AccountType, payment );
            if ( processorType?.Equals( "dramemex", StringComparison.InvariantCultureIgnoreCase ) ?? false )
            {
                GroupDomain groupDomain = null;
                switch ( order.Source )
                {
                case OrderSource.CustomerPortal:
                    groupDomain = _customerPortalDomain;
                    break;
                case OrderSource.CustomerPortalMobile:
                    groupDomain = _mobileDomain;
                    break;
                }
                // Other order sources get an empty WebsiteURL.
                string str = groupDomain == null ? string.Empty : groupDomain.Domain;
                // An existing WebsiteURL taken from the payment is kept rather than overwritten.
                if ( !transactionInfo.AdditionalData.ContainsKey( "WebsiteURL" ) )
                    transactionInfo.AdditionalData.Add( "WebsiteURL", str );
            }
            CreditCardAudit creditCardAudit = CreateSettleAudit( order, payment, transactionInfo );
            try
            {
                string invoiceNumber = Pos.State.CreditHelper.GetInvoiceNumber( order, _includeBusinessDate );
                // The capture is made for the business date with the payment amount and the tip
                // passed separately.
                _processor.PreAuthCapture( merchantAccountType, _connectionProperties, _state.BusinessDate, invoiceNumber, payment.Amount, payment.Amount, payment.TipAmount, transactionInfo );
                if ( _hasUniqueTransactionNumber )
                    AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                bool isDeposit;
                string capturedId;
                // A depositId of 0 means the payment was captured directly; otherwise the capture
                // is recorded under the deposit id.
                if ( depositId == 0 )
                {
                    isDeposit = false;
                    capturedId = payment.Id.ToString();
                }
                else
                {
                    isDeposit = true;
                    capturedId = depositId.ToString();
                }
                if ( _captures == null )
                    _captures = new List<BatchCloseCapture>();
                BatchCloseCapture captures = new BatchCloseCapture( order.Id, isDeposit, int.Parse( capturedId ) );    
                _captures.Add( captures );
                FinalizeSettleAudit( creditCardAudit, transactionInfo, null );
            }
            catch ( AlreadySettledException ex )
            {
                if ( _hasUniqueTransactionNumber )
                    AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                FinalizeSettleAudit( creditCardAudit, null, ex );
            }
            catch ( CardProcessorCommunicationException ex )
            {
                // Communication errors are rethrown whatever ignoreFailures says, which stops
                // capturing and sends the error to Close's handlers. No transaction number is
                // recorded for them.
                FinalizeSettleAudit( creditCardAudit, null, ex );
                throw;
            }
            catch ( CreditCardException ex )
            {
                if ( _hasUniqueTransactionNumber )
                    AddMerchantAccountTransactionNumber( merchantAccountType, transactionInfo.TerminalTransactionNumber );
                FinalizeSettleAudit( creditCardAudit, null, ex );
                // With ignoreFailures set, the failure is counted and capture continues with the
                // next payment.
                if ( _ignoreFailures )
                    ReportSettleFailure( ex, order, payment );
                else
                    throw;
            }
            catch ( Exception ex )
            {
                // Unexpected errors record no transaction number but otherwise follow the same
                // ignore-or-rethrow rule.
                FinalizeSettleAudit( creditCardAudit, null, ex );
                if ( _ignoreFailures )
                    ReportSettleFailure( ex, order, payment );
                else
                    throw;
            }
        }

        /// <summary>
        /// Logs at critical level with the formatted order id and increments the failure count that
        /// Close reports.
        /// </summary>
        private void ReportSettleFailure( Exception exception, Order order, IPayment payment )
        {
            string str = $"Order Id {order.GetIdFormatted(ClientInterface.GroupSettings)} Payment Id {payment.Id} for Location '{this._locationName}'  failed to settle";
            this._logger?.LogCritical( exception, str );
            ++this._captureFailureCount;
        }

        /// <summary>
        /// Compares item count, net total and credit purchase and return counts and amounts with
        /// the processor summary; debit figures are not compared. It only logs, one line per
        /// mismatch, under an out-of-balance header.
        /// </summary>
        private void ValidateBatchSummary( BatchSummary summary, CalculatedPaymentData calculatedPaymentData, MerchantAccountType merchantAccountType )
        {
            StringBuilder stringBuilder = new StringBuilder();
            if ( calculatedPaymentData.CalculatedBatchItemCount != summary.BatchItemCount )
            {
                string str = $"Location: {_locationName}, Batch Item Count does not match. Calculated amount is {calculatedPaymentData.CalculatedBatchItemCount.ToString()}, Batch Total is {summary.BatchItemCount.ToString()}";
                stringBuilder.AppendLine( str );
            }
            if ( calculatedPaymentData.CalculatedNetBatchTotal != summary.NetBatchTotal )
            {
                string str = $"Location: {_locationName}, Net Batch Total does not match. Calculated amount is {calculatedPaymentData.CalculatedNetBatchTotal.ToString()}, Batch Total is {summary.NetBatchTotal.ToString( "C" )}";
                stringBuilder.AppendLine( str );
            }
            if ( calculatedPaymentData.CalculatedCreditPurchaseCount != summary.CreditPurchaseCount )
            {
                string str = $"Location: {_locationName}, Credit Purchase Count does not match. Calculated amount is {calculatedPaymentData.CalculatedCreditPurchaseCount.ToString()}, Batch Total is {summary.CreditPurchaseCount.ToString()}";
                stringBuilder.AppendLine( str );
            }
            if ( calculatedPaymentData.CalculatedCreditReturnCount != summary.CreditReturnCount )
            {
                string str = $"Location {_locationName}, Credit Return Count does not match. Calculated amount is {calculatedPaymentData.CalculatedCreditReturnCount.ToString()}, Batch Total is {summary.CreditReturnCount.ToString()}";
                stringBuilder.AppendLine( str );
            }
            if ( calculatedPaymentData.CalculatedCreditPurchaseAmount != summary.CreditPurchaseAmount )
            {
                string str = $"Location {_locationName}, Credit Purchase Amount does not match. Calculated amount is {calculatedPaymentData.CalculatedCreditPurchaseAmount.ToString( "C" )}, Batch Total is {summary.CreditPurchaseAmount.ToString( "C" )}";
                stringBuilder.AppendLine( str );
            }
            if ( calculatedPaymentData.CalculatedCreditReturnAmount != summary.CreditReturnAmount )
            {
                string str = $"Location {_locationName}, Credit Return Amount does not match. Calculated amount is {calculatedPaymentData.CalculatedCreditReturnAmount.ToString( "C" )}, Batch Total is {summary.CreditReturnAmount.ToString( "C" )}";
                stringBuilder.AppendLine( str );
            }
            if ( stringBuilder.Length == 0 )
            {
                this._logger?.LogDebug( "Location " + this._locationName + ", All batch totals match calculations." );
            }
            else
            {
                string str = "Location " + this._locationName + ", " + merchantAccountType.ToString().ToUpper() + " BATCH IS OUT OF BALANCE.\n";
                stringBuilder.Insert( 0, str );
                this._logger?.LogWarning( stringBuilder.ToString() );
            }
        }

        /// <summary>
        /// Totals built by ProcessCreditPayments and compared against the processor's BatchSummary.
        /// </summary>
        private class CalculatedPaymentData
        {
            public decimal CalculatedNetBatchTotal;
            public decimal CalculatedCreditPurchaseAmount;
            public decimal CalculatedCreditReturnAmount;
            public int CalculatedBatchItemCount;
            public int CalculatedCreditPurchaseCount;
            public int CalculatedCreditReturnCount;
            public int DeletedItemCount;
        }

        /// <summary>
        /// One collected credit payment with its deleted and refund flags, used only while
        /// tallying.
        /// </summary>
        private class PaymentData
        {
            public CreditCardPayment Payment { get; set; }
            public long OrderId { get; set; }
            public bool IsDeleted { get; set; }
            public bool IsRefunded { get; set; }
        }
    }
}
