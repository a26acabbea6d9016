using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using IxriNor;
using IxriNor.PaymentDeviceApp;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// 123's simulator behind the SDK's string API, with its pin-pad window driven as a customer
    /// would: the amount confirmed and a test card keyed in.
    /// </summary>
    public class SimulatorTests : IDisposable
    {
        private readonly string configPath = Path.Combine(Path.GetDirectoryName(typeof(ADSDKBraraVoSimultorProvider).Assembly.Location), "TelbedorEnterpriseSDK.config");
        private readonly ADSDKBraraVoSimultorProvider provider;

        public SimulatorTests()
        {
            File.WriteAllText(configPath, "<configuration><appSettings><add key=\"TIMEOUT\" value=\"85\"/><add key=\"CCTPORT\" value=\"8030\"/><add key=\"CCTDEVICECODE\" value=\"16\"/></appSettings></configuration>");
            provider = new ADSDKBraraVoSimultorProvider(new Logging());
            provider.InitADSDK("<InitAdsdkRequest><POSID>1</POSID><APPID>1</APPID><CCTID>1</CCTID></InitAdsdkRequest>");
        }

        public void Dispose() => File.Delete(configPath);

        private static string TransRequest(string paymentType, string transactionType, string total) =>
            "<TransRequest><POSID>1</POSID><APPID>1</APPID><CCTID>1</CCTID><PaymentType>" + paymentType + "</PaymentType><TransactionType>" + transactionType +
            "</TransactionType><TransAmountDetails><TransactionTotal>" + total + "</TransactionTotal><TipAmount>0.00</TipAmount></TransAmountDetails></TransRequest>";

        /// <summary>
        /// Runs the request on a window thread and answers each screen of the pin pad in turn:
        /// heading to show (null keeps the current one), text to key in.
        /// </summary>
        private string ProcessWithPinPad(string request, params (string heading, string input)[] screens)
        {
            string response = null;
            var worker = new Thread(() => response = provider.ProcessRequest(request));
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
            foreach (var screen in screens)
            {
                Form pad = null;
                for (int i = 0; i < 200 && pad == null; i++)
                {
                    Thread.Sleep(50);
                    pad = Application.OpenForms.OfType<BraraVoDeviceApp>().FirstOrDefault(f => f.IsHandleCreated && f.Visible);
                }
                Assert.NotNull(pad);
                pad.Invoke((Action)(() =>
                {
                    if (screen.heading != null)
                        Field<Label>(pad, "labelHeading").Text = screen.heading;
                    if (screen.input != null)
                        Field<RichTextBox>(pad, "textBox_amountInput").Text = screen.input;
                    Field<Button>(pad, "btn_ok").PerformClick();
                }));
            }
            Assert.True(worker.Join(20000));
            return response;
        }

        private static T Field<T>(Form form, string name) =>
            (T)typeof(BraraVoDeviceApp).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        private static string Detail(string response, string name) =>
            XDocument.Parse(response).Descendants(name).FirstOrDefault()?.Value;

        [Fact]
        public void CreditSaleWithAListedCardIsApproved()
        {
            string response = ProcessWithPinPad(TransRequest("CreditCard", "01", "A~25.00"),
                (null, null),
                ("Enter Card Number", "4111111111111111"),
                (null, "1230"),
                (null, "123"));

            Assert.Equal("00000", Detail(response, "ResponseCode"));
            Assert.EndsWith("1111", Detail(response, "CardNumber"));
            Assert.Equal("25.00", Detail(response, "TotalApprovedAmount"));
        }

        [Fact]
        public void GiftCardBalanceComesFromTheCardList()
        {
            string response = ProcessWithPinPad(TransRequest("GiftCard", "12", "A~0.00"),
                ("Enter Card Number", "6000000000000001"));

            Assert.Equal("00000", Detail(response, "ResponseCode"));
            Assert.Equal("25.00", Detail(response, "BalanceAmount"));
        }
    }
}
