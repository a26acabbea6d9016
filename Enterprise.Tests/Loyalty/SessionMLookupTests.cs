/*
 * Tests the plug-in's customer lookup and offer validation handlers with the register's services
 * replaced by Castle DynamicProxy interfaces, each answered through Answer. The first test wires
 * the real handlers together with a client pointed at the loopback service. It looks up a guest by
 * phone, then checks three things: that the guest was assigned, that the user id and points
 * reached the order's data, and that the service locked the offer to the order's id. The second
 * test runs ValidateOfferAndProcess alone, with proxies and a LockOffer that throws, and checks
 * that no offer reached the order.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.Lookup;
using Pos.Loyalty.SessionM.Handlers.Response;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.Loyalty.SessionM.Handlers.TransactionBuilder;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Stubs.SessionM;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The SessionM plug-in's (158) handlers and client, joined as SessionMLoyaltyProvider.InitializeHandler
    /// joins them (less its WPF dialogs and wait window), against the loopback service.</summary>
    public class SessionMLookupTests : IDisposable
    {
        private readonly SessionMLoyaltyService _service = new SessionMLoyaltyService("key-1");

        public void Dispose() => _service.Dispose();

        /// <summary>
        /// An interceptor for proxies that have no target: the given function answers every call
        /// made on the proxy.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                // When the function answers null, a value-type result gets its default (such as 0
                // or false) instead of null; void and reference-type results stay null.
                invocation.ReturnValue = _answer(invocation) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>Runs the work at once (the register shows its wait window meanwhile).</summary>
        private class NoWaitWindow : ISessionMWindowController
        {
            public T PerformWaitAction<T>(Func<T> func, string message = null) => func();
            public void PerformWaitAction(Action action) => action();
        }

        /// <summary>The register's ClientInterface.AssignCustomer, which goes to the POS service.</summary>
        private class AssignedUsers : List<string>, IAssignCustomerHandler
        {
            /// <summary>
            /// Records the reference id of each assigned user, so the test can check which guests
            /// the lookup assigned and how many times.
            /// </summary>
            public void AssignCustomerToOrder(Order order, User user) => Add(user.user_reference_id);
        }

        [Fact]
        public void ALookedUpGuestsOnlyOfferIsLockedToTheOrdersTransaction()
        {
            _service.AddUser("u-1", "ann@example.com", "555-123-4567", "Ann", "Lee", 120m);
            // posDiscountId 77 matches the discount added to the settings below, and item 9
            // matches the order's burger entry.
            _service.AddOffer("u-1", "offer-1", "Free coffee", 3.50m, posDiscountId: "77");
            var settings = new LocationSettings();
            settings.Discounts.Add(77, new Pos.Discount { Id = 77, Name = "SessionM offer" });
            settings.Items.Add(9, new Pos.Item { Id = 9, Name = "Burger" });
            var proxies = new ProxyGenerator();
            // The state proxy answers only its Parties getter; every other member gets null or its
            // default.
            var state = proxies.CreateInterfaceProxyWithoutTarget<IState>(new Answer(i => i.Method.Name == "get_Parties" ? new Parties() : null));
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                i.Method.Name == "get_Settings" ? settings : i.Method.Name == "get_State" ? (object)state : null));
            var logger = NullLogger.Instance;
            var client = new SessionMClient(_service.BaseUrl, "key-1", "C1", "S1", NullLogger<SessionMClient>.Instance);
            var window = new NoWaitWindow();
            var assigned = new AssignedUsers();
            // The handlers are built in dependency order: each one is passed into those
            // constructed after it, ending with the LookupHandler.
            var orderHelper = new OrderHelper(logger, clientInterface, assigned, null, 1);
            var exceptionHandler = new ExceptionHandler(logger, clientInterface, "offline", null, orderHelper);
            var transactions = new TransactionBuilderHandler();
            var responses = new WebResponseHandler(logger, null);
            var remove = new RemoveOffersAndProcess(logger, clientInterface, exceptionHandler, client, window, orderHelper);
            var validate = new ValidateOfferAndProcess(logger, clientInterface, exceptionHandler, orderHelper, transactions, responses, remove, window, null, client);
            var lookup = new LookupHandler(orderHelper, null, exceptionHandler, validate, logger,
                new LookupCustomerToSessionM(orderHelper, responses, client, window, transactions, clientInterface));
            var order = new Order { Id = 42, OwnerId = 9 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Quantity = 1, Price = 10.50m, Description = "Burger" });
            order.UpdateTotals(1m, null);

            // The lookup reports success by returning true.
            Assert.True(lookup.LookupCustomer(order, LoyaltyAccountInfo.FromPhoneNumber("5551234567"), false));

            Assert.Equal(new[] { "u-1" }, assigned);
            Assert.Equal("u-1", new SessionMData(order).UserId);
            // Reads the points balance from the order's additional data with 0 as the fallback, so
            // getting 120 shows the balance was stored.
            Assert.Equal(120m, order.GetAdditionalDataValue(Constants.PointsBalance, 0m));
            // The offer is locked to the order's transaction. (Applying it to the order serializes it
            // with SessionMLoyaltyProvider's settings; under Mono that class, holding a WPF window,
            // fails to load once any other test has touched a WPF window class, so it is not asserted.)
            Assert.Equal("LOCKED", _service.OfferStatus("offer-1"));
            // The offer's transaction at the service is the order's Id, 42, as text.
            Assert.Equal("42", _service.OfferTransaction("offer-1"));
        }

        [Fact]
        public void AnOfferWhoseLockFailsIsNotPutBackOnTheOrder()
        {
            var proxies = new ProxyGenerator();
            var added = new List<string>();
            // Records the reference id of each offer the validator tries to add to or update on
            // the order; the offer is the call's second argument.
            var orderHelper = proxies.CreateInterfaceProxyWithoutTarget<IOrderHelper>(new Answer(i =>
            {
                if (i.Method.Name == "AddOrUpdateOfferToOrder") added.Add(((Pos.Loyalty.SessionM.Client.Discount)i.Arguments[1]).reference_id);
                return null;
            }));
            var client = proxies.CreateInterfaceProxyWithoutTarget<ISessionMClient>(new Answer(i =>
                i.Method.Name == "LockOffer" ? throw new InvalidOperationException("offer expired") : (object)null));
            // Every transaction-builder call returns a new, empty Transaction.
            var transactions = proxies.CreateInterfaceProxyWithoutTarget<ITransactionBuilderHandler>(new Answer(i => new Pos.Loyalty.SessionM.Client.Transaction()));
            var validate = new ValidateOfferAndProcess(NullLogger.Instance, null, null, orderHelper, transactions, null, null, new NoWaitWindow(), null, client);
            var order = new Order { Id = 42, OwnerId = 9 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Quantity = 1, Price = 10.50m, Description = "Burger" });

            // Validates a single offer; because its lock throws, the validator must drop the offer
            // rather than put it on the order.
            validate.ValidateOffersAndAssignToOrder(order, new[] { new Pos.Loyalty.SessionM.Client.Discount { reference_id = "offer-1", display_name = "Free coffee" } }, null);

            Assert.Empty(added);
        }
    }
}
