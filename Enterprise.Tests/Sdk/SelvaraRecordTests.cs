using SELVARA.Collection;
using SELVARA.Console;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The payment-switch library's records and tables (076): the FIPay request built for the
    /// terminal, the account masking of its log text and the tables it saves and reads back.
    /// </summary>
    public class SelvaraRecordTests
    {
        [Theory]
        [InlineData(19.99, "1999")]
        [InlineData(0.29, "29")]
        [InlineData(4.35, "435")]
        public void RequestCarriesTheAmountInWholeCents(double amount, string cents)
        {
            var request = new FipayPin_RecFormat(FIPAY_TRAN_CMDS.CMD_REQUEST, FIPAY_TRAN_DOMAIN.Credit, FIPAY_TRAN_TYPES.Sale,
                "1", "2", "op", 30, "", amount, "inv1", "");

            Assert.Equal(cents, request.FipayCreate().Split(',')[(int)FIPAY_ENUM.IxAmount]);
        }

        [Fact]
        public void AccountNumberIsMaskedAtTheEndOfTheTextAsInTheMiddle()
        {
            Assert.Equal("ACCT ************1111;OK", HashtableFIPay.MaskBlindAcc("ACCT 4111111111111111;OK"));
            Assert.Equal("ACCT ************1111", HashtableFIPay.MaskBlindAcc("ACCT 4111111111111111"));
        }

        [Fact]
        public void SavedTablesReadBackEveryEntry()
        {
            var managed = new HashtableManagedNoCase();
            managed["city"] = "Tromsø";
            managed["store"] = "12";
            var managedBack = new HashtableManagedNoCase();
            managedBack.StringKeysValues = managed.StringKeysValues;
            Assert.Equal("Tromsø", managedBack.GetString("city"));
            Assert.Equal("12", managedBack.GetString("store"));

            var plain = new HashtableIgnoreCase();
            plain["note"] = "";
            var plainBack = new HashtableIgnoreCase();
            plainBack.StringKeysValues = plain.StringKeysValues;
            Assert.True(plainBack.ContainsKey("note"));
        }
    }
}
