/*
 * Runs a Datacap PDCX credit sale and its void from start to finish without the real control. The
 * settings service is faked with Castle proxies, and the program's internal factory is reached by
 * reflection to build the device and its client. A PdcxControl is then written into the device's
 * hardware client, so every transaction reaches it. The control parses each XML request, moves
 * money in a CardLedger and answers in XML, so the test can check both what the client sent and
 * how the balance moved. Order matters: the settings are registered before the factory runs, and
 * the control is set before the first sale.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Stubs.CardHosts;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide terminal settings, as the Elavon test does
    public class DatacapPdcxDriverTests
    {
        /// <summary>
        /// Interceptor for proxies without a target: every call is answered by the given function.
        /// When the function returns null for a method whose return type is a value type, the
        /// type's default is returned instead (0 for an int, for example), because null cannot be
        /// returned as such a type; reference types keep null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                // typeof(void) counts as a value type, so it is excluded; otherwise
                // Activator.CreateInstance would be asked for an instance of Void.
                invocation.ReturnValue = _answer(invocation) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>
        /// Answers in place of the dsiPDCX control and its host (a COM class, not installed here; Mono aborts on
        /// creating it, so the driver's Initialize is not run): a sale charges the card presented through a
        /// CardLedger and hands back its record number, acquirer data and process data; a void by record number
        /// gives the charge back only when it carries the authorization code and both data as issued.
        /// </summary>
        public class PdcxControl
        {
            /// <summary>
            /// Holds the card's balance and every authorization. The sale draws on it, and the void
            /// finds the authorization again by its reference and restores the amount.
            /// </summary>
            public readonly CardLedger Ledger = new CardLedger();
            /// <summary>
            /// The card that every sale charges. Its last four digits (from index 12 of the 16) go
            /// into the masked AcctNo of the reply.
            /// </summary>
            public string CardNumber = "4111111111111111";
            /// <summary>
            /// The last request XML received, kept so the test can assert on what the client sent.
            /// </summary>
            public string Request;

            /// <summary>
            /// Only the request is read; processControl, password and options are ignored.
            /// </summary>
            public string ProcessTransaction(string request, short processControl, string password, string options)
            {
                Request = request;
                // The root must contain a Transaction element. Each field is read as the first
                // match anywhere beneath it, and a missing field reads as null.
                var transaction = XDocument.Parse(request).Root.Element("Transaction");
                string Get(string name) => (string)transaction.Descendants(name).FirstOrDefault();
                CardLedger.Authorization authorization;
                if (Get("TranCode") == "Sale")
                {
                    // Purchase is parsed with the invariant culture, so "12.50" reads as 12.5 on
                    // any host. A null authorization means the ledger refused, and its reason
                    // becomes the TextResponse.
                    authorization = Ledger.Authorize(CardNumber, null, decimal.Parse(Get("Purchase"), CultureInfo.InvariantCulture), out var reason);
                    if (authorization == null)
                        return Reply("Declined", reason, "");
                }
                else
                {
                    // Any TranCode other than Sale or VoidSaleByRecordNo finds nothing and is
                    // declined. A void is approved only if RecordNo names a known authorization,
                    // AuthCode, AcqRefData and ProcessData exactly equal what the sale reply
                    // issued for that reference, and the ledger accepts the void. Record "999" in
                    // the test finds nothing and gets RECORD NOT FOUND.
                    authorization = Get("TranCode") == "VoidSaleByRecordNo" ? Ledger.Find(Get("RecordNo")) : null;
                    if (authorization == null || Get("AuthCode") != authorization.AuthCode || Get("AcqRefData") != "K" + authorization.Reference
                        || Get("ProcessData") != "|00|" + authorization.Reference || !Ledger.Void(authorization.Reference))
                        return Reply("Declined", "RECORD NOT FOUND", "");
                }
                // The reply amount is the authorization's, with two decimals: 12.5 becomes
                // "12.50". On a void it is the voided sale's amount.
                var amount = authorization.Amount.ToString("F2", CultureInfo.InvariantCulture);
                // InvoiceNo and RefNo are echoed from the request. AcqRefData, RecordNo and
                // ProcessData are built from the ledger reference, and these are the same values
                // the void check above demands back.
                return Reply("Approved", "AP", "<TranResponse><AcctNo>XXXXXXXXXXXX" + CardNumber.Substring(12) + "</AcctNo><ExpDate>XXXX</ExpDate><CardType>VISA</CardType>" +
                    "<AuthCode>" + authorization.AuthCode + "</AuthCode><InvoiceNo>" + Get("InvoiceNo") + "</InvoiceNo><RefNo>" + Get("RefNo") + "</RefNo>" +
                    "<Amount><Purchase>" + amount + "</Purchase><Authorize>" + amount + "</Authorize></Amount><AcqRefData>K" + authorization.Reference + "</AcqRefData>" +
                    "<RecordNo>" + authorization.Reference + "</RecordNo><ProcessData>|00|" + authorization.Reference + "</ProcessData></TranResponse>");
            }

            /// <summary>
            /// Wraps a status and a text in the command response envelope. Declines pass an empty
            /// transaction body.
            /// </summary>
            private static string Reply(string status, string text, string transaction) =>
                "<RStream><CmdResponse><DSIXReturnCode>000000</DSIXReturnCode><CmdStatus>" + status + "</CmdStatus><TextResponse>" + text + "</TextResponse></CmdResponse>" + transaction + "</RStream>";
        }

        [Fact]
        public void FactoryLoadsDatacapPdcxByModelAndItsClientRunsASaleAndItsVoidOverTheControl()
        {
            var proxies = new ProxyGenerator();
            // Only GetPaymentDeviceSettings gets an answer, the Datacap settings; every other call
            // on the settings factory gets null or a default.
            var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                i.Method.Name == "GetPaymentDeviceSettings" ? new Syrator.Hardware.PaymentDevice.DatacapPdcx.DatacapPdcxPaymentDeviceSettings { ComPort = 1, HostList = "127.0.0.1", MerchantId = "M1", TerminalId = "T1" } : null));
            // Registered process-wide and overwriting any earlier instance, so the device built
            // below reads these settings.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The client factory hands the terminal in as its client interface and its location settings.
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget(typeof(Pos.Windows.IClientInterface), new[] { typeof(Pos.Settings.ILocationSettings) }, new Answer(i =>
                i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));

            // The program's loaders (033, PaymentDeviceFactory internal) find the device and its client beside Enterprise.dll.
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            // The device is made by model name with a null last argument; its Initialize is never
            // called in this test.
            var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "DatacapPdcx", NullLoggerFactory.Instance, null });
            var clientType = (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { typeof(IPaymentDeviceClient), "DatacapPdcx", NullLoggerFactory.Instance });
            // The client's constructor gets the same proxy twice, once as the client interface and
            // once as the location settings, plus a print service that answers every call with
            // nothing.
            var client = (IPaymentDeviceClient)Activator.CreateInstance(clientType, clientInterface, clientInterface, proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
            Assert.Equal("Syrator.Hardware.PaymentDevice.DatacapPdcx.DatacapPdcxPaymentDevice", device?.GetType().FullName);
            var control = new PdcxControl();
            // The card starts with 100 available.
            control.Ledger.SetAvailable(control.CardNumber, 100m);
            // Reads the device's private _client. The next line sets the control into that
            // client's private _dsiPDCX field, and this must happen before the sale.
            var hardwareClient = device.GetType().GetField("_client", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(device);
            hardwareClient.GetType().GetField("_dsiPDCX", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hardwareClient, control);
            var additionalData = new Syrator.NameValuePairs();
            // Sets the payment type to credit card; the request's TranType is checked for Credit
            // below.
            additionalData.SetPaymentType(PaymentType.CreditCard);

            var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

            Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
            Assert.Equal(12.5m, sale.Amount);
            // Single proves the sale made exactly one authorization, and its auth code must come
            // back in the sale's additional data.
            var authorization = control.Ledger.Authorizations.Single();
            Assert.Equal(authorization.AuthCode, PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
            Assert.Contains("<TranType>Credit</TranType>", control.Request);
            Assert.Contains("<TranCode>Sale</TranCode>", control.Request);
            // 12.5 goes out as "12.50": two decimals with a dot.
            Assert.Contains("<Purchase>12.50</Purchase>", control.Request);

            // 033's PaymentDeviceService hands the void on with the payment's data from the sale: the record
            // number, the acquirer data and the process data kept with it go back to the host.
            var @void = client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, sale.AdditionalData));

            // The void sends back the sale's additional data unchanged. The control approves it
            // only because it carries the issued values, and the balance goes from 87.5 back to
            // 100.
            Assert.Equal(PaymentDeviceResultCode.Success, @void.ResultCode);
            Assert.Contains("<TranCode>VoidSaleByRecordNo</TranCode>", control.Request);
            Assert.Equal(100m, control.Ledger.GetAvailable(control.CardNumber));
            // Record "999" was never issued, so the control declines; the test only requires a
            // result other than Success.
            var unknown = new Syrator.NameValuePairs { { PaymentDeviceField.DatacapRecord.ToString(), "999" }, { PaymentDeviceField.PaymentType.ToString(), "Credit" } };
            unknown.SetPaymentType(PaymentType.CreditCard);
            Assert.NotEqual(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
        }
    }
}
