/*
 * Holds the server address and credentials shared by every InComm client and turns them into
 * per-call RequestParameters. Each operation-specific builder starts from CreateRequestParameters
 * with a new transaction id and adds the amount, the UPC and a code or pin. UnpackParameters
 * instead reads those values from a property bag and keeps the bag's transaction id. Subclasses
 * implement the seven operations and return the shared InvalidRequest result when parameters
 * cannot be built.
 */
using System.Collections.Generic;

namespace Pos.PrepaidItems.InComm
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class InCommServiceClientBase
    {
        private readonly string _accessId;
        /// <summary>
        /// Both static results are created once in the static constructor, with null result data,
        /// and are shared by every instance and call.
        /// </summary>
        private static readonly PrepaidItemProcessorResult _communicationError;
        private static readonly PrepaidItemProcessorResult _invalidRequestResult;
        private readonly string _privateAccessKey;
        private readonly string _retailerName;
        private readonly string _serverUri;
        private readonly string _storeId;
        private readonly string _terminalId;

        public abstract PrepaidItemProcessorResult ActivateCode(string code, string upc, decimal amount);

        public abstract PrepaidItemProcessorResult DeactivateCode(string code, string upc, decimal amount);

        public abstract PrepaidItemProcessorResult Preauthorize(IDictionary<string, object> propertyBag);

        public abstract PrepaidItemProcessorResult RequestActiveCode(string upc, decimal amount);

        public abstract PrepaidItemProcessorResult RequestPin(string upc, decimal amount);

        public abstract PrepaidItemProcessorResult ReturnActiveCode(string code, string upc, decimal amount);

        public abstract PrepaidItemProcessorResult ReturnPin(string pin, string upc, decimal amount);

        protected static PrepaidItemProcessorResult CommunicationError
        {
            get { return _communicationError; }
        }

        protected static PrepaidItemProcessorResult InvalidRequest
        {
            get { return _invalidRequestResult; }
        }

        static InCommServiceClientBase()
        {
            // The cast selects the constructor overload that takes result data; a bare null would
            // be ambiguous between the Exception and dictionary overloads.
            _invalidRequestResult = new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.InvalidRequest, (IDictionary<string, object>)null);
            _communicationError   = new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.CommunicationError, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Values are stored as given, with no checks, and are copied into every parameter set that
        /// CreateRequestParameters builds.
        /// </summary>
        protected InCommServiceClientBase(
            string serverUri, 
            string accessId, 
            string privateAccessKey, 
            string retailerName, 
            string storeId, 
            string terminalId)
        {
            _serverUri        = serverUri;
            _accessId         = accessId;
            _privateAccessKey = privateAccessKey;
            _retailerName     = retailerName;
            _storeId          = storeId;
            _terminalId       = terminalId;
        }

        /// <summary>
        /// Activate and deactivate set the same fields; the code comes from the item, unlike
        /// RequestActiveCode, where the response carries one.
        /// </summary>
        protected InCommRequest.RequestParameters CreateActivateCodeParameters(string code, string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount = amount;
            parameters.Code   = code;
            parameters.Upc    = upc;

            return parameters;
        }

        protected InCommRequest.RequestParameters CreateDeactivateCodeParameters(string code, string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount = amount;
            parameters.Code   = code;
            parameters.Upc    = upc;

            return parameters;
        }

        /// <summary>
        /// No code is set here, because ActivateItem takes the code from the response.
        /// </summary>
        protected InCommRequest.RequestParameters CreateRequestActiveCodeParameters(string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount = amount;
            parameters.Upc    = upc;

            return parameters;
        }

        /// <summary>
        /// Passing true stamps a new GUID in "N" form, 32 hex digits without hyphens. Passing false
        /// leaves TransactionId unset so that a caller can supply an existing one, as
        /// UnpackParameters does.
        /// </summary>
        protected InCommRequest.RequestParameters CreateRequestParameters(bool generateTransactionId)
        {
            var parameters = new InCommRequest.RequestParameters
            {
                AccessId          = _accessId,
                PrivateAccessKey  = _privateAccessKey,
                RetailerName      = _retailerName,
                Server            = _serverUri,
                StoreId           = _storeId,
                TerminalId        = _terminalId
            };

            if (generateTransactionId)
                parameters.TransactionId = InCommUtilities.GetNewTransactionId();

            return parameters;
        }

        protected InCommRequest.RequestParameters CreateRequestPinParameters(string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount = amount;
            parameters.Upc    = upc;

            return parameters;
        }

        protected InCommRequest.RequestParameters CreateReturnActiveCodeParameters(string code, string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount  = amount;
            parameters.Code    = code;
            parameters.Upc     = upc;

            return parameters;
        }

        /// <summary>
        /// The pin stored on the item at activation is sent in place of a code.
        /// </summary>
        protected InCommRequest.RequestParameters CreateReturnPinParameters(string pin, string upc, decimal amount)
        {
            var parameters = CreateRequestParameters(true);
            parameters.Amount  = amount;
            parameters.Pin     = pin;
            parameters.Upc     = upc;

            return parameters;
        }

        /// <summary>
        /// Only the fields the caller lists are read: other entries in the bag are ignored, and
        /// InCommField values without a case here are skipped. Any missing key or type mismatch,
        /// such as an Amount stored as double rather than decimal, ends the loop and yields null,
        /// which callers turn into InvalidRequest.
        /// </summary>
        protected InCommRequest.RequestParameters UnpackParameters(IDictionary<string, object> propertyBag, params InCommField[] fields)
        {
            var parameters = CreateRequestParameters(false);
            var packager = new InCommPackager(propertyBag);

            try
            {
                foreach (var field in fields)
                {
                    switch (field)
                    {
                        case InCommField.Amount:        parameters.Amount        = packager.Unpack<decimal>(InCommField.Amount);         break;
                        case InCommField.Code:          parameters.Code          = packager.Unpack<string>(InCommField.Code);            break;
                        case InCommField.TransactionId: parameters.TransactionId = packager.Unpack<string>(InCommField.TransactionId);  break;
                        case InCommField.Upc:           parameters.Upc           = packager.Unpack<string>(InCommField.Upc);             break;
                    }
                }

                return parameters;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Preauthorization needs all four fields, so a bag without Code fails even when the other
        /// three are present.
        /// </summary>
        protected InCommRequest.RequestParameters UnpackPreauthorizeParameters(IDictionary<string, object> propertyBag)
        {
            return UnpackParameters(propertyBag, InCommField.Amount, InCommField.TransactionId, InCommField.Upc, InCommField.Code);
        }
    }
}
