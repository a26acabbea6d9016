/*
 * Answers every InComm operation locally and sends no request. Each method builds the same
 * parameters as the real client, then packs a successful result holding random authorization ids,
 * codes, pins and serial numbers, plus the parameters' amount and transaction id. The packed types
 * match what InCommPrepaidItemProcessor unpacks: a long authorization id, and a string code, pin
 * and transaction id. Only Preauthorize and RequestActiveCode pause to imitate latency, and the
 * only non-success result any method returns is InvalidRequest.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Pos.PrepaidItems.InComm
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class InCommServiceClientFake : InCommServiceClientBase
    {
        private readonly Random _random = new Random();

        public InCommServiceClientFake()
            : base("https://fake.incomm.com", "AccessId", "PrivateAccessKey", "RetailerName", "StoreId", "TerminalId")
		{
    	}

        /// <summary>
        /// The result carries no code, which matches the ActivateCode path of ActivateItem, since
        /// that path keeps the code it sent.
        /// </summary>
        public override PrepaidItemProcessorResult ActivateCode(string code, string upc, decimal amount)
        {
            var parameters = CreateActivateCodeParameters(code, upc, amount);

            if (parameters == null) return InvalidRequest;

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.SerialNumber,    GenerateString())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }

        public override PrepaidItemProcessorResult DeactivateCode(string code, string upc, decimal amount)
        {
            var parameters = CreateDeactivateCodeParameters(code, upc, amount);

            if (parameters == null) return InvalidRequest;

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }
        
        /// <summary>
        /// Eight random bytes form a 64-bit value, and Math.Abs makes it non-negative, so ids fall
        /// anywhere in the positive long range.
        /// </summary>
        private long GenerateAuthorizationId()
        {
            var bytes = new byte[8];
            _random.NextBytes(bytes);
            return Math.Abs(BitConverter.ToInt64(bytes, 0));
        }

        /// <summary>
        /// Random.Next gives 0 to int.MaxValue - 1, and the format pads to at least nine digits: 42
        /// becomes "000000042", while values of a billion or more keep all ten digits.
        /// </summary>
        private string GenerateString()
        {
            return _random.Next().ToString("000000000");
        }

        /// <summary>
        /// Echoes the caller's bag back as the result data after checking that it holds the four
        /// preauthorize fields; a bag missing one of them returns InvalidRequest with no delay.
        /// </summary>
        public override PrepaidItemProcessorResult Preauthorize(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackPreauthorizeParameters(propertyBag);

            if (parameters == null) return InvalidRequest;

            // Simulate the communication delay.
            Thread.Sleep(1000);

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }

        /// <summary>
        /// Blocks the calling thread for one second, then packs a random code, which ActivateItem
        /// stores on the item.
        /// </summary>
        public override PrepaidItemProcessorResult RequestActiveCode(string upc, decimal amount)
        {
            var parameters = CreateRequestActiveCodeParameters(upc, amount);

            if (parameters == null) return InvalidRequest;

            // Simulate the communication delay.
            Thread.Sleep(1000);

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.Code,            GenerateString())
                .Pack(InCommField.SerialNumber,    GenerateString())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }

        /// <summary>
        /// Packs a random pin, which ActivateItem unpacks as a string and which DeactivateItem
        /// later sends back through ReturnPin.
        /// </summary>
        public override PrepaidItemProcessorResult RequestPin(string upc, decimal amount)
        {
            var parameters = CreateRequestPinParameters(upc, amount);

            if (parameters == null) return InvalidRequest;

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.Pin,             GenerateString())
                .Pack(InCommField.SerialNumber,    GenerateString())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }

        /// <summary>
        /// Reversals pack only the amount, a new authorization id and the transaction id, and
        /// DeactivateItem copies the two ids onto the item.
        /// </summary>
        public override PrepaidItemProcessorResult ReturnActiveCode(string code, string upc, decimal amount)
        {
            var parameters = CreateReturnActiveCodeParameters(code, upc, amount);

            if (parameters == null) return InvalidRequest;

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }

        public override PrepaidItemProcessorResult ReturnPin(string pin, string upc, decimal amount)
        {
            var parameters = CreateReturnPinParameters(pin, upc, amount);

            if (parameters == null) return InvalidRequest;

            var propertyBag = new InCommPackager()
                .Pack(InCommField.Amount,          parameters.Amount)
                .Pack(InCommField.AuthorizationId, GenerateAuthorizationId())
                .Pack(InCommField.TransactionId,   parameters.TransactionId)
                .PropertyBag;

            return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Success, propertyBag);
        }
    }
}
