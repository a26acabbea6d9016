using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Payment.ExternalProcessor;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.State.Ordering;
using Pos.Windows;
using Syrator;
using Syrator.Credit;
using Syrator.FeatureFlags.Abstractions;

namespace Enterprise.Tests.Credit
{
    /// <summary>Loads processors the way the register does: by name through 128's factories.</summary>
    internal static class ProcessorTestSupport
    {
        public static IProcessCreditCards LoadCredit(string name) => CreditProcessorFactory.Create(name, NullLoggerFactory.Instance);

        public static IProcessGiftCards LoadGift(string name) => GiftProcessorFactory.Create(name, NullLoggerFactory.Instance);

        public const string VisaNumber = "4111111111111111";

        /// <summary>A card number no host has issued.</summary>
        public const string UnknownNumber = "5555555555554444";

        /// <summary>A card number whose check digit is wrong.</summary>
        public const string BadCheckDigit = "4111111111111112";

        public class Card : ICreditCard, IGiftCard
        {
            public string Name { get; set; }
            public string Expiration { get; set; } = "1230";
            public string Number { get; set; } = VisaNumber;
            public string Track1 { get; set; }
            public string Track2 { get; set; }
        }

        /// <summary>
        /// What the register hands back to void an approved card payment: the payment it records from
        /// the result (128 CreditCardService, as RevertTender builds it) read back by 175's
        /// CreditHelper.GetTransactionInfo.
        /// </summary>
        public static CreditCardTransactionInfo Kept(CreditCardTransactionInfo sale, decimal approved, ICreditCard card = null)
        {
            card = card ?? new Card();
            return Pos.State.CreditHelper.GetTransactionInfo(new CreditCardPayment(0, 1, 0, approved, 0m, sale.AuthorizationCode, sale.ReferenceNumber,
                sale.AcquirerReferenceData, sale.RecordNumber, DateTime.Today, DateTime.UtcNow, 0, MerchantAccountType.Unknown, false, sale.CardType,
                card.Name, 0, sale.ProcessData, sale.IsSettled, null, sale.Token, card.Expiration, NameValuePairs.FromDictionary(sale.AdditionalData),
                CardHelper.MaskNumber(card.Number)));
        }

        /// <summary>
        /// The register's gift card void (128 VoidPaymentTask, which GiftCardService.Void runs in its
        /// wait window) of a payment of this amount on the card; the register's client gives it the
        /// business date.
        /// </summary>
        public static void VoidGiftPayment(IProcessGiftCards processor, ConnectionProperties properties, decimal amount, string cardNumber = VisaNumber)
        {
            new ProxyGenerator().CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(Pos.Clients.TerminalType), null, null,
                NullLoggerFactory.Instance, new ClientInterface() }, new Nothing());
            var payment = new GiftCardPayment(1, 1, 0, amount, 0m, null, null, DateTime.Today, DateTime.UtcNow, cardNumber, 0m, 0,
                MerchantAccountType.Unknown, false, 0, null, null, "1230", null);
            var task = typeof(GiftProcessorFactory).Assembly.GetType("Payment.ExternalProcessor.VoidPaymentTask");
            var instance = Activator.CreateInstance(task, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { payment, null, processor, properties, 1, null }, null);
            try
            {
                task.GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(instance, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private class Nothing : IInterceptor
        {
            public void Intercept(IInvocation invocation) { }
        }

        /// <summary>Feature flags all off: the settings come from the location's own options.</summary>
        public class NoFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => false;
        }

        /// <summary>The integration settings store, which the location's own options do not need.</summary>
        public class NoStore : IRepository<string, InStoreSettings<string>>
        {
            public int Delete(string id) => throw new NotSupportedException();
            public int DeleteAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll(JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public InStoreSettings<string> GetById(string id) => throw new NotSupportedException();
            public InStoreSettings<string> GetById(string id, JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public void Insert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public int Update(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public void Upsert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
        }
    }
}
