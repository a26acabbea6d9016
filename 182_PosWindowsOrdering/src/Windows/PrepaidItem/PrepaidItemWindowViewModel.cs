/*
 * Runs the prepaid card swipe dialog. A card read enters through OnMagStripeRead, which calls
 * GetRequestData to parse track 1, match the card's UPC against the allowed SKUs and build an
 * InComm preauthorization request. If a request is built, cancelling is disabled and the request
 * is sent through the injected IPrepaidItemProcessor. On success the result is kept in
 * PreauthorizationResult for the caller and the window closes; on failure an error is shown in
 * Message and cancelling is enabled again. Message holds the status text at every step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;
using Pos.PrepaidItems;
using Pos.PrepaidItems.InComm;
using Pos.Utilities;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Utilities;

namespace Pos.Windows.Ordering.Windows.PrepaidItem
{
    public class PrepaidItemWindowViewModel : ComputedBindableBase
    {
        /// <summary>
        /// Starts true so the user can close the dialog before swiping; it is false only while a
        /// preauthorization request is running.
        /// </summary>
        private bool _canCancel = true;
        private readonly DelegateCommand _cancelCommand;
        private string _message;
        private readonly IPrepaidItemProcessor _prepaidItemProcessor;
        /// <summary>
        /// Not null-checked; if it is null, the loop in GetRequestData throws inside its try block,
        /// and the read then reports the generic card-read error.
        /// </summary>
        private readonly ISet<string> _validSkus;
        private readonly PrepaidItemWindow _window;

        private bool CanCancel
        {
            get => _canCancel;
            // The change callback raises CanExecuteChanged, so the cancel button's enabled state
            // follows this flag.
            set => SetProperty(ref _canCancel, value, RaiseCancelExecuteChanged);
        }

        public ICommand CancelCommand => _cancelCommand;

        public string Message
        {
            get => _message;
            private set => SetProperty(ref _message, value);
        }

        public PrepaidItemProcessorResult PreauthorizationResult { get; private set; }

        private PrepaidItemProcessor Processor { get; }

        /// <summary>
        /// Only window and prepaidItemProcessor are guarded; processor and validSkus are stored as
        /// given.
        /// </summary>
        public PrepaidItemWindowViewModel(PrepaidItemWindow window, PrepaidItemProcessor processor, IPrepaidItemProcessor prepaidItemProcessor, ISet<string> validSkus)
        {
            _window = Pos.Utilities.Guard.ArgumentNotNull(window, nameof(window));
            Processor = processor;
            _prepaidItemProcessor = Pos.Utilities.Guard.ArgumentNotNull(prepaidItemProcessor, nameof(prepaidItemProcessor));
            _validSkus = validSkus;

            _cancelCommand = new DelegateCommand(OnExecuteCancelCommand, CanExecuteCancelCommand);
            // Assigned to the backing field, so no change notification is raised while the view
            // model is being constructed.
            _message = UserMessages.SwipePrepaidCard;
        }

        private bool CanExecuteCancelCommand(object state)
        {
            return CanCancel;
        }

        private void CloseWindow()
        {
            DispatcherService.Invoke(() => _window.Close());
        }

        private IDictionary<string, object> GetRequestData(IMagStripeData _magStripeData)
        {
            IDictionary<string, object> requestData = null;

            // Only the InComm processor is handled; any other value throws
            // InvalidOperationException outside the try block, so the exception reaches the
            // caller.
            if (Processor == PrepaidItemProcessor.InComm)
            {
                try
                {
                    if (!string.IsNullOrEmpty(_magStripeData.Track1))
                    {
                        InCommPrepaidItemHelper.Track1Data track1Data =
                            PrepaidItemHelper.InComm.ParseTrack1Data(_magStripeData.Track1);

                        if (track1Data != null)
                        {
                            //In some cases the scanned value contains the GTIN check digit and in some cases it does not. Format that value
                            //so that it contains the check digit.
                            string scannedSku = null;
                            // Each SKU is compared with a fresh copy of the scanned UPC. If the
                            // UPC is shorter than the SKU, its GTIN check digit is appended; for
                            // example, an 11-digit UPC compared with a 12-digit SKU becomes 12
                            // digits before the comparison. A UPC that is already as long as the
                            // SKU is compared as read.
                            foreach (string sku in _validSkus)
                            {
                                string upc = track1Data.Upc;
                                if (upc.Length < sku.Length)
                                {
                                    upc += BarcodeHelper.GetGtinCheckDigit(upc);
                                }
                                if (upc.Equals(sku))
                                {
                                    scannedSku = upc;
                                    break;
                                }
                            }

                            // Returning here skips the generic error below, so the mismatch
                            // message stays on screen.
                            if (scannedSku == null)
                            {
                                Message = UserMessages.ScannedSkuMismatch;
                                return null;
                            }

                            // The request uses the UPC exactly as read from track 1, not the
                            // check-digit form matched above.
                            requestData = PrepaidItemHelper.InComm.CreatePreauthorizationRequestData(track1Data.Code,
                                                                                                     track1Data.Upc,
                                                                                                     track1Data.Amount);
                        }
                    }
                }
                catch
                {
                    //Ignore.
                }

                // Reached with null when track 1 is empty, when parsing returns null, or when any
                // exception was swallowed.
                if (requestData == null)
                {
                    Message = UserMessages.ErrorReadingPrepaidItemCard;
                }
            }
            else
            {
                throw new InvalidOperationException();
            }

            return requestData;
        }

        private void OnExecuteCancelCommand(object state)
        {
            _window.Close();
        }

        private void OnFailedPreauthorization(PrepaidItemProcessorResult result, IDictionary<string, object> requestData)
        {
            // When the processor has no user message for this result, only the generic failure
            // text is shown; otherwise the detail follows it after a space.
            string errorMessage = PrepaidItemHelper.GetUserErrorMessage(Processor, result);

            if (errorMessage == null)
            {
                Message = UserMessages.UnableToPreauthorizePrepaidItem;
            }
            else
            {
                Message = UserMessages.UnableToPreauthorizePrepaidItem + " " + errorMessage;
            }
        }

        private void OnGotPreauthorizationResult(PrepaidItemProcessorResult result, IDictionary<string, object> requestData)
        {
            // Success stores the result before closing, so the caller can read
            // PreauthorizationResult once the window is gone.
            if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
            {
                OnSuccessfulPreauthorization(result, requestData);
                CloseWindow();
            }
            else
            {
                OnFailedPreauthorization(result, requestData);
                // Re-enables cancel so the user can swipe again or close the dialog after a
                // failure.
                CanCancel = true;
            }
        }

        internal void OnMagStripeRead(IMagStripeData data)
        {
            // The whole read, including the status updates and the preauthorize call, runs through
            // DispatcherService.
            DispatcherService.Invoke(() =>
                {
                    Message = UserMessages.PreauthorizingPrepaidItem;

                    IDictionary<string, object> requestData = GetRequestData(data);

                    if (requestData == null)
                    {
                        // Nothing was sent and cancel is still enabled, so the error message set
                        // by GetRequestData stays on screen and the user can swipe again or
                        // cancel.
                        return;
                    }

                    // Disables cancel before the request, so the window cannot be closed while
                    // preauthorization is in progress.
                    CanCancel = false;

                    PrepaidItemProcessorResult result = _prepaidItemProcessor.PreauthorizeItem(requestData);
                    OnGotPreauthorizationResult(result, requestData);
                });
        }

        private void OnSuccessfulPreauthorization(PrepaidItemProcessorResult result, IDictionary<string, object> requestData)
        {
            if (Processor == PrepaidItemProcessor.InComm)
            {
                // Reads the CrrKeyPin value from the request data and packs it into a packager
                // built over the result data, so the kept result carries the pin the request used.
                string crrKeyPin = new InCommPackager(requestData).Unpack<string>(InCommField.CrrKeyPin);
                new InCommPackager(result.ResultData).Pack(InCommField.CrrKeyPin, crrKeyPin);
            }

            // Set only on success; after a failed or cancelled swipe it stays null.
            PreauthorizationResult = result;
        }

        private void RaiseCancelExecuteChanged()
        {
            DispatcherService.Invoke(_cancelCommand.RaiseCanExecutedChanged);
        }
    }
}
