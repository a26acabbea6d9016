/*
 * Implements the register side of the in-store API, where AddOrder turns a JSON order into an
 * accepted future order. Dependencies come from the facade's service lookup rather than
 * constructor injection. AddOrder runs a fixed pipeline: deserialize, assign a generated id, stamp
 * that id on each entry, validate against the client's data set, then hand the order to the
 * request processor. Deserialization and validation failures surface as ApiValidationException,
 * and processing failures as ApiInternalException, each wrapping the original exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Message;
using Pos.Register.InStoreApi.Exceptions;
using Pos.Register.Interfaces.Services;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using IRequestProcessor = Pos.InStoreClientService.Hosting.IRequestProcessor;

namespace Pos.Register.InStoreApi
{
    public class RegisterApiInterface : IRegisterApiInterface
    {
        private readonly IClientInterface _clientInterface;
        private readonly IRegisterApiInterfaceFacade _facade;
        private readonly IRequestProcessor _requestProcessor;
        private readonly ILogger<IRegisterApiInterface> _logger;

        public RegisterApiInterface(IRegisterApiInterfaceFacade facade, ILogger<IRegisterApiInterface> logger)
        {
            _facade = facade ?? throw new ArgumentNullException(nameof(facade));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // The request processor and client interface are resolved through the facade at
            // construction, so both must already be available in the global provider when this
            // singleton is created.
            var requestProcessorFactory = _facade.GetService<Pos.Register.Service.IRequestProcessorFactory>();
            // A null processor from the factory fails construction here rather than on the first
            // order.
            _requestProcessor = requestProcessorFactory.CreateRequestProcessor() ?? throw new ArgumentNullException(nameof(requestProcessorFactory));
            _clientInterface = _facade.GetService<IClientInterface>();
        }

        public long AddOrder(string orderJson)
        {
            Order order;
            try
            {
                _logger.LogDebug("Deserializing Order Json from AddOrder request");
                order = _facade.JsonDeserialize<Order>(orderJson);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception occurred while deserializing Order json, passing exception up to handler");
                throw new ApiValidationException(e);
            }

            // Any id already present in the JSON is overwritten by the generated one.
            order.Id = _facade.GenerateOrderId(_clientInterface.OrderIdGenerator);
            _logger.LogDebug("Generated Order Id {orderId} for Add Order request", order.Id);

            var dictionary = new Dictionary<string, long> { { "OrderId", order.Id } };
            // The scope adds OrderId to every log entry written while the order is validated and
            // processed.
            using (_logger.BeginScope(dictionary))
            {
                _logger.LogDebug("Adding generated Order Id to order items");
                // Entries get the order id before validation, so the validator and the processor
                // both see it on each entry.
                foreach (OrderEntry orderEntry in order.Entries)
                {
                    orderEntry.OrderId = order.Id;
                }

                try
                {
                    _logger.LogDebug("Validating Order");
                    // Validation uses the data set from the client interface; the facade also
                    // rejects an order whose Guid already exists there.
                    _facade.ValidateOrder(order, _clientInterface.GetDataSet());
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Exception occurred while validating order, passing exception up to handler");
                    throw new ApiValidationException(e);
                }

                try
                {
                    _logger.LogDebug("Processing Order");
                    var request = new AcceptFutureOrderRequest(order, false);
                    _requestProcessor.AcceptFutureOrder(request);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Exception occurred while processing order, passing exception up to handler");
                    throw new ApiInternalException(e);
                }

                _logger.LogInformation("Successfully processed AcceptFutureOrder for AddOrder API Request");
                return order.Id;
            }
        }

        public void GetOrderById(long orderId)
        {
            throw new NotImplementedException();
        }

        public void GetOrders()
        {
            throw new NotImplementedException();
        }

        public void GetOrders(bool isOpen)
        {
            throw new NotImplementedException();
        }

        public void GetPosInfos()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the settings held by the client interface.
        /// </summary>
        public ILocationSettings GetSettings()
        {
            return _clientInterface.Settings;
        }

        public void SubmitOrder()
        {
            throw new NotImplementedException();
        }
    }
}
