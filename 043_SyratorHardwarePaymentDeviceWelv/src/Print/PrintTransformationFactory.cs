/*
 * Chooses the print transformation for a payment device result. Sale, void, refund and adjust
 * results each get a newly created credit-card transformation, which is also kept in a field that
 * persists between calls.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Microsoft.Extensions.Logging;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
    internal class PrintTransformationFactory : IPrintTransformationFactory
    {
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;
        private IPrintTransformation _printTransformation;
        public PrintTransformationFactory(ILoggerFactory loggerFactory)
        {
            this._loggerFactory = loggerFactory;
            this._logger = loggerFactory.CreateLogger<PrintTransformationFactory>();
        }
        public IPrintTransformation GetPrintTransformation(PaymentDeviceBaseResult response)
        {
            if ((response is PaymentDeviceSaleResult) ||
                (response is PaymentDeviceVoidResult) ||
                (response is PaymentDeviceRefundResult) ||
                (response is PaymentDeviceAdjustResult))
            {
                _printTransformation = this.GetCreditCardPrintTransformation();
            }
            // Any other result type gets the instance made by the last matching call, or null if
            // no matching call has happened yet.
            return _printTransformation;
        }

        private IPrintTransformation GetCreditCardPrintTransformation()
        {
            _printTransformation = new DCDirect.CreditCardPrintTransformation(this._loggerFactory);
            return _printTransformation;
        }
    }
}
