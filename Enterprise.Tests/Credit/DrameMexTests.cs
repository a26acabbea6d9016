using System;
using System.Xml.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.DrameMex;
using Syrator.Payment.DrameMex.Requests;
using Syrator.Payment.DrameMex.Responses;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class DrameMexTests
    {
        [Fact]
        public void Gift_balance_through_the_factory()
        {
            using (var host = new DrameMexHost())
            {
                host.Ledger.SetAvailable(VisaNumber, 8.25m);
                var properties = new DrameMexConnectionProperties
                {
                    Address1 = host.Url, ApplicationId = "APP", ServiceId = "160", DatawireId = "D1", GroupId = "10001",
                    MerchantId = "M1", TerminalId = "T1", MerchantCategoryCode = "5812", RetryCount = 1
                };

                var info = new GiftCardTransactionInfo { TerminalId = 1, TerminalTransactionNumber = 7 };
                LoadGift("DrameMex").Balance(MerchantAccountType.Primary, properties, "9001", new Card(), info);

                Assert.Equal(8.25m, info.Balance);
            }
        }

        [Fact]
        public void Credit_sale_through_the_factory_is_partially_approved()
        {
            using (var host = new DrameMexHost())
            {
                host.Ledger.SetAvailable(VisaNumber, 30m);
                var properties = new DrameMexConnectionProperties
                {
                    Address1 = host.Url, ApplicationId = "APP", ServiceId = "160", DatawireId = "D1", GroupId = "10001",
                    MerchantId = "M1", TerminalId = "T1", MerchantCategoryCode = "5812", RetryCount = 1
                };
                var info = new CreditCardTransactionInfo { TerminalId = 1, TerminalTransactionNumber = 8 };

                LoadCredit("DrameMex").Sale(MerchantAccountType.Primary, properties, DateTime.Today, "9002", 40m, 0m, new Card(), "123",
                    new CardAddress(), info, out var approved);

                Assert.Equal(30m, approved);
                Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, info.AuthorizationCode);
            }
        }

        [Fact]
        public void A_credit_request_the_host_refuses_fails_as_a_credit_card_error()
        {
            using (var host = new RefusingHost())
            {
                var properties = new DrameMexConnectionProperties
                {
                    Address1 = host.Url, ApplicationId = "APP", ServiceId = "160", DatawireId = "D1", GroupId = "10001",
                    MerchantId = "M1", TerminalId = "T1", RetryCount = 1
                };

                Assert.Throws<CreditCardException>(() => new Gateway().Send(new CreditRequest(properties)));
            }
        }

        private class RefusingHost : LoopbackHttpHost
        {
            protected override string Handle(string path, string body, out string contentType)
            {
                contentType = "text/xml; charset=utf-8";
                return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Response Version=\"3\" " +
                    "xmlns=\"http://securetransport.dw/rcservice/soap\"><Status StatusCode=\"AuthenticationError\" /></Response></soap:Body></soap:Envelope>";
            }
        }

        private class CreditRequest : RequestBase
        {
            public CreditRequest(DrameMexConnectionProperties properties) : base(false, "9003", 1, 9, MerchantAccountType.Primary, properties) { }

            public override void UpdateInternal() => _gmfMsgVar.Item = new CreditRequestDetails();
        }

        private class Reply : DrameMexResponse
        {
            public override void FromXml(XElement rootElement) { }
        }

        private class Gateway : DrameMexBase
        {
            public Gateway() => Logger = NullLogger.Instance;

            public void Send(CreditRequest request) => MakeRequest<CreditRequest, Reply>(request, CommunicationFailureAction.None);

            protected override T ProcessResponse<T>(XElement rootElement) => new T();
        }
    }
}
