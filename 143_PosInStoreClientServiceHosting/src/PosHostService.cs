namespace Pos.InStoreClientService.Hosting
{
    using System;
    using Microsoft.Extensions.Logging;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using Syrator.Foundation;
    using Syrator.Foundation.Messages;
    using Syrator.Foundation.Services;
    using Request = Pos.InStoreClientServiceProxy.Request;

    /// <summary>
    /// The in-store POS service the terminals' PosServiceProxy talks to (Define.ServiceId): reads
    /// each request and hands it to the request processor, answering with its reply. A failure the
    /// processor reports travels back to the terminal as thrown.
    /// </summary>
    public class PosHostService : Service
    {
        private readonly RequestProcessor _requestProcessor;
        private readonly ILoggerFactory _loggerFactory;

        public PosHostService(RequestProcessor requestProcessor, ILoggerFactory loggerFactory)
            : base(Define.ServiceId, Define.ServiceName)
        {
            _requestProcessor = requestProcessor ?? throw new ArgumentNullException(nameof(requestProcessor));
            _loggerFactory = loggerFactory;
        }

        protected override ILoggerFactory GetLoggerFactory() => _loggerFactory;

        protected override Syrator.Foundation.Settings LoadSettings() => null;

        protected override object ProcessRequest(ushort requestId, IReader requestData)
        {
            try
            {
                switch ((Request)requestId)
                {
                    case Request.NewOrder:
                        return new ReplyData(_requestProcessor.NewOrder(requestData.ReadObject<NewOrderRequest>()));
                    case Request.OrderItems:
                        return new ReplyData(_requestProcessor.OrderItems(requestData.ReadObject<OrderItemsRequest>()));
                    case Request.ApplyPayment:
                        return new ReplyData(new ApplyPaymentReply(_requestProcessor.ApplyPayment(requestData.ReadObject<ApplyPaymentRequest>())));
                    case Request.CloseOrder:
                        _requestProcessor.CloseOrder(requestData.ReadObject<CloseOrderRequest>());
                        return null;
                    case Request.Checkout:
                        _requestProcessor.Checkout(requestData.ReadObject<CheckoutRequest>());
                        return null;
                    default:
                        return new UnrecognizedMessage();
                }
            }
            catch (Exception exception) when (exception is ISerialize)
            {
                return new ExceptionContainer(exception);
            }
        }
    }
}
