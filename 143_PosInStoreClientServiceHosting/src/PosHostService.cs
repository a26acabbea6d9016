namespace Pos.InStoreClientService.Hosting
{
    using System;
    using Microsoft.Extensions.Logging;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using Pos.State;
    using Syrator.Foundation;
    using Syrator.Foundation.Messages;
    using Syrator.Foundation.Services;
    using Request = Pos.InStoreClientServiceProxy.Request;

    /// <summary>
    /// The in-store POS service the terminals' PosServiceProxy talks to (Define.ServiceId): reads
    /// each request (new order, order items, send, pay, close, till checkout) and hands it to the request processor, answering with its reply. A failure the
    /// processor reports travels back to the terminal as thrown. While a request is processed, its
    /// terminal and employee are the state's context (DataSet.Context).
    /// </summary>
    public class PosHostService : Service, IDataSetContext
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

        public int EmployeeId => ClientContext.Current?.EmployeeId ?? 0;

        public int TerminalId => ClientContext.Current?.TerminalId ?? 0;

        /// <summary>
        /// Reads the request and makes its terminal and employee the current context.
        /// </summary>
        private static T Read<T>(IReader requestData) where T : Pos.InStoreClientService.Message.RequestBase, new()
        {
            var request = requestData.ReadObject<T>();
            ClientContext.Set(new ClientContext(request.LocationId, request.TerminalId, request.EmployeeId));
            return request;
        }

        protected override object ProcessRequest(ushort requestId, IReader requestData)
        {
            var outerContext = ClientContext.Current;
            try
            {
                switch ((Request)requestId)
                {
                    case Request.NewOrder:
                        return new ReplyData(_requestProcessor.NewOrder(Read<NewOrderRequest>(requestData)));
                    case Request.OrderItems:
                        return new ReplyData(_requestProcessor.OrderItems(Read<OrderItemsRequest>(requestData)));
                    case Request.SendOrder:
                        _requestProcessor.SendOrder(Read<SendOrderRequest>(requestData));
                        return null;
                    case Request.ApplyPayment:
                        return new ReplyData(new ApplyPaymentReply(_requestProcessor.ApplyPayment(Read<ApplyPaymentRequest>(requestData))));
                    case Request.CloseOrder:
                        _requestProcessor.CloseOrder(Read<CloseOrderRequest>(requestData));
                        return null;
                    case Request.Checkout:
                        _requestProcessor.Checkout(Read<CheckoutRequest>(requestData));
                        return null;
                    default:
                        return new UnrecognizedMessage();
                }
            }
            catch (Exception exception) when (exception is ISerialize)
            {
                return new ExceptionContainer(exception);
            }
            finally
            {
                if (ClientContext.Current != outerContext)
                {
                    ClientContext.Clear();
                }
            }
        }
    }
}
