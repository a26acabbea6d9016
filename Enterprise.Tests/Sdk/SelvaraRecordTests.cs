/*
 * Checks the payment-switch library's records and tables through their public calls. The areas
 * covered are request amounts, account masking, table copies, fleet mapping, daily line files, XML
 * reward replies, length-coded records, currency exponents and TLV parsing. Each test builds its
 * input in memory or in a file, calls one library entry point and asserts on what comes out. Two
 * tests change shared state and undo it in a finally block: the fleet test writes a file in the
 * working directory, and the currency test adds a key to the static RTSIniManagement.used_iHsh.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SELVARA.Collection;
using SELVARA.Console;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The payment-switch library's records and tables (076): the FIPay request built for the
    /// terminal, the account masking of its log text, the tables it saves and reads back, the
    /// fleet product mapping and the line-record files.
    /// </summary>
    public class SelvaraRecordTests
    {
        /// <summary>A record of one length-coded field: its length, then its code (0x12) and data.</summary>
        public enum LengthCodedRecord { FLDLEN_1, FLDCODE_12, Max }

        /// <summary>A record of one length-coded field whose code, 0x1A, has a hex letter.</summary>
        public enum HexLetterCodedRecord { FLDLEN_1, FLDCODE_1A, Max }

        /// <summary>
        /// Each case pairs an amount with the digits expected in the amount field. None of these
        /// doubles is exact in binary: 0.29 times 100 is 28.999999999999996 and 4.35 times 100 is
        /// 434.99999999999994. Truncating would therefore give 28 and 434, so the cases expect
        /// rounding to whole cents, with no leading zero for 0.29.
        /// </summary>
        [Theory]
        [InlineData(19.99, "1999")]
        [InlineData(0.29, "29")]
        [InlineData(4.35, "435")]
        public void RequestCarriesTheAmountInWholeCents(double amount, string cents)
        {
            // Only the command, domain, type and amount matter here; the assertion does not read
            // the remaining arguments.
            var request = new FipayPin_RecFormat(FIPAY_TRAN_CMDS.CMD_REQUEST, FIPAY_TRAN_DOMAIN.Credit, FIPAY_TRAN_TYPES.Sale,
                "1", "2", "op", 30, "", amount, "inv1", "");

            // FipayCreate returns one comma-separated string, and the amount is found by splitting
            // on commas and indexing with FIPAY_ENUM.IxAmount. A comma inside an earlier field
            // would shift that index.
            Assert.Equal(cents, request.FipayCreate().Split(',')[(int)FIPAY_ENUM.IxAmount]);
        }

        [Fact]
        public void AccountNumberIsMaskedAtTheEndOfTheTextAsInTheMiddle()
        {
            // The number is followed by ;OK here and ends the text in the next line, so masking
            // must find the digits whether or not a character follows them. In both, the first 12
            // of the 16 digits become asterisks and the last four stay.
            Assert.Equal("ACCT ************1111;OK", HashtableFIPay.MaskBlindAcc("ACCT 4111111111111111;OK"));
            Assert.Equal("ACCT ************1111", HashtableFIPay.MaskBlindAcc("ACCT 4111111111111111"));
        }

        [Fact]
        public void SavedTablesReadBackEveryEntry()
        {
            // Each table type is copied by assigning its StringKeysValues to a new table, so that
            // property must carry every key and value through the round trip.
            var managed = new HashtableManagedNoCase();
            // The non-ASCII letter checks that such characters survive the round trip unchanged.
            managed["city"] = "Tromsø";
            managed["store"] = "12";
            var managedBack = new HashtableManagedNoCase();
            managedBack.StringKeysValues = managed.StringKeysValues;
            Assert.Equal("Tromsø", managedBack.GetString("city"));
            Assert.Equal("12", managedBack.GetString("store"));

            var plain = new HashtableIgnoreCase();
            // An empty value is the edge case: the key must still exist after the copy even though
            // it carries no text.
            plain["note"] = "";
            var plainBack = new HashtableIgnoreCase();
            plainBack.StringKeysValues = plain.StringKeysValues;
            Assert.True(plainBack.ContainsKey("note"));
        }

        [Fact]
        public void FleetMappingKeepsEachLineAmountWhenAProductRepeats()
        {
            // The mapping is read from this file name in the working directory. It holds a header
            // row and one row mapping POS code 12 to fleet code 005 for app FLEET.
            File.WriteAllText("fleet_product_mapping.db", "Seq,App,PosCode,FleetCode,Desc\n1,FLEET,12,005,Unleaded\n");
            try
            {
                var mappings = new Fleet_Product_Mappings();
                mappings.reload_fleed_product_mapping("FLEET");
                string missing = "";
                var perProduct = new HashtableIgnoreCase();

                // Both lines carry POS code 12, with amounts 10.00 and 5.00, so the product
                // repeats.
                Merch[] lines = mappings.do_product_token_mapping(
                    new[] { new Merch("12", "1", "10.00"), new Merch("12", "1", "5.00") }, ref missing, null, perProduct);

                // Each returned line keeps its own amount, while the per-product table under key
                // 12 holds their sum: 10.00 + 5.00 = 15.00.
                Assert.Equal(new[] { "10.00", "5.00" }, lines.Select(l => l.amt));
                Assert.Equal("15.00", ((Merch)perProduct["12"]).amt);
            }
            finally
            {
                // Deleted in finally so that a failed assertion does not leave the file behind for
                // other tests.
                File.Delete("fleet_product_mapping.db");
            }
        }

        [Fact]
        public void LineRecordsAreWrittenAfterEarlierDaysFilesAreArchived()
        {
            // A fresh directory per run, named with a GUID. The label also gets a GUID because
            // LineRecordFilesManager is called through static methods keyed by label, and a reused
            // label could meet state from another test.
            string root = Path.Combine(Path.GetTempPath(), "linerecords" + Guid.NewGuid().ToString("N"));
            string work = Path.Combine(root, "work");
            string archive = Path.Combine(root, "archive");
            Directory.CreateDirectory(work);
            Directory.CreateDirectory(archive);
            string label = "sales" + Guid.NewGuid().ToString("N");
            // Two files for earlier days already sit in the work folder under the same label
            // pattern; both are expected to reach the archive folder.
            File.WriteAllText(Path.Combine(work, label + "_day20240101.log"), "old line 1\n");
            File.WriteAllText(Path.Combine(work, label + "_day20240102.log"), "old line 2\n");
            try
            {
                // InitFile is called first so the label is set up before AddToFile writes to it;
                // it must return true.
                Assert.True(LineRecordFilesManager.InitFile(label, LineRecordFilesManager.FileType.DailyFile, work, archive));
                LineRecordFilesManager.AddToFile(label, "new line");

                // Today's name follows the label_dayyyyyMMdd.log pattern, built from the clock, so
                // a run across midnight can look for a different name than the one written.
                string today = Path.Combine(work, label + "_day" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                // FileShare.ReadWrite lets the test open the file even while the manager still
                // holds it open.
                using (var reader = new StreamReader(new FileStream(today, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    Assert.Equal("new line", reader.ReadToEnd().Trim());
                // Both earlier files must have moved, which leaves exactly two files in the
                // archive.
                Assert.Equal(2, Directory.GetFiles(archive).Length);
            }
            finally
            {
                // An IOException on cleanup is ignored, so a file still held open does not fail a
                // test whose checks passed.
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void RewardDataInAReplyIsReadIntoTheResponse()
        {
            // The reply puts nextLoyaltyRewards before currentLoyaltyRewards, and each must still
            // land in its own property.
            var reply = (ADSResponse)new XmlSerializer(typeof(ADSResponse)).Deserialize(new StringReader(
                "<ADSResponse><rewards><certificateCount>3</certificateCount><nextLoyaltyRewards><levelNumber>2</levelNumber></nextLoyaltyRewards>" +
                "<currentLoyaltyRewards><levelNumber>1</levelNumber></currentLoyaltyRewards></rewards></ADSResponse>"));
            // certificateCount is compared as text here, but the same element is compared as the
            // number 3 in AccountSummaryType below.
            Assert.Equal("3", reply.rewards.certificateCount);
            Assert.Equal(1, reply.rewards.currentLoyaltyRewards.levelNumber);
            Assert.Equal(2, reply.rewards.nextLoyaltyRewards.levelNumber);

            // The same reward elements are read into JADSQC.AccountSummaryType, a second type.
            var summary = (JADSQC.AccountSummaryType)new XmlSerializer(typeof(JADSQC.AccountSummaryType)).Deserialize(new StringReader(
                "<AccountSummaryType><rewards><certificateCount>3</certificateCount><currentLoyaltyRewards><levelNumber>1</levelNumber></currentLoyaltyRewards></rewards></AccountSummaryType>"));
            Assert.Equal(3, summary.rewards.certificateCount);
            Assert.Equal(1, summary.rewards.currentLoyaltyRewards.levelNumber);
        }

        [Fact]
        public void LengthCodedFieldOfEightCharactersReadsBackWhole()
        {
            // The record is generic over the enum, whose members name its fields; Max is passed to
            // FipayCreate as the end index.
            var record = new HashRecordFidClass_V2<LengthCodedRecord>();
            // Eight characters is the length under test, and the value must come back whole rather
            // than cut short.
            record[LengthCodedRecord.FLDCODE_12] = "ABCDEFGH";
            string message = record.FipayCreate(0, (int)LengthCodedRecord.Max);

            var back = new HashRecordFidClass_V2<LengthCodedRecord>();
            // Decoding the built message into a fresh record from offset 0 checks that the length
            // and code FipayCreate writes are read back consistently.
            back.FipayDecode(0, message);
            Assert.Equal("ABCDEFGH", back.GetString(LengthCodedRecord.FLDCODE_12));
        }

        [Fact]
        public void LengthCodedFieldWhoseCodeHasAHexLetterReadsBack()
        {
            var record = new HashRecordFidClass_V2<HexLetterCodedRecord>();
            // The field code contains the letter A, so the round trip fails if the code is written
            // in one base and parsed in another.
            record[HexLetterCodedRecord.FLDCODE_1A] = "ABC";
            string message = record.FipayCreate(0, (int)HexLetterCodedRecord.Max);

            var back = new HashRecordFidClass_V2<HexLetterCodedRecord>();
            back.FipayDecode(0, message);
            Assert.Equal("ABC", back.GetString(HexLetterCodedRecord.FLDCODE_1A));
        }

        [Fact]
        public void CertificateReplyReadsItsLevelCountAndCertificates()
        {
            // A reply with one certificate block. Its level, count, certificate number, reward
            // amount and pin code must each reach their properties.
            var reply = (ADSResponse.ADSResponseCertificate)new XmlSerializer(typeof(ADSResponse.ADSResponseCertificate)).Deserialize(new StringReader(
                "<ADSResponseCertificate><responseCode>00</responseCode><currentLevelName>Gold</currentLevelName><currentLevelNumber>2</currentLevelNumber>" +
                "<transactionCount>7</transactionCount><certificateBlock><ADSResponseCertificateBlock><certificateNumber>C1</certificateNumber>" +
                "<rewardAmount>5</rewardAmount><pinCode>1234</pinCode></ADSResponseCertificateBlock></certificateBlock></ADSResponseCertificate>"));
            Assert.Equal("Gold", reply.currentLevelName);
            Assert.Equal("2", reply.currentLevelNumber);
            Assert.Equal("7", reply.transactionCount);
            Assert.Equal("C1", reply.certificateBlock.Single().certificateNumber);
            // rewardAmount is numeric, so the text 5 is expected as 5f.
            Assert.Equal(5f, reply.certificateBlock[0].rewardAmount);
            Assert.Equal("1234", reply.certificateBlock[0].pinCode);

            // The same certificate fields sit under AccountSummaryType's certificate element,
            // whose blocks are named AccLookupResp_CertificateBlockType.
            var summary = (JADSQC.AccountSummaryType)new XmlSerializer(typeof(JADSQC.AccountSummaryType)).Deserialize(new StringReader(
                "<AccountSummaryType><certificate><currentLevelName>Gold</currentLevelName><transactionCount>7</transactionCount><certificateBlock>" +
                "<AccLookupResp_CertificateBlockType><certificateNumber>C1</certificateNumber></AccLookupResp_CertificateBlockType></certificateBlock></certificate></AccountSummaryType>"));
            Assert.Equal("Gold", summary.certificate.currentLevelName);
            Assert.Equal("7", summary.certificate.transactionCount);
            Assert.Equal("C1", summary.certificate.certificateBlock.Single().certificateNumber);
        }

        [Fact]
        public void CurrencyFormatEntryForAnotherCodeStartingWithTheSameDigitsLeavesTheExponentAlone()
        {
            // DCC_Currency_Format gives the Iranian rial (364) no decimals.
            RTSIniManagement.FindSelvaraParms("DCC_Currency_Format");
            // The value is written straight into the shared settings table under this key after
            // FindSelvaraParms has run.
            RTSIniManagement.used_iHsh["ajbini!DCCCurrencyFormat"] = "364.0";
            try
            {
                // The currency is built with exponent 2, yet the setting removes its decimals:
                // 1250.00 formats as 1250.
                Assert.Equal("1250", new Currency(364, "IRR", "Iranian Rial", 2).FormatAmount("1250.00", false));
                // Code 36 shares its leading digits with 364, so a match on those digits alone
                // would also apply the setting here. The test expects 1250.00 unchanged and an
                // exponent still of 2.
                var australianDollar = new Currency(36, "AUD", "Australian Dollar", 2);
                Assert.Equal("1250.00", australianDollar.FormatAmount("1250.00", false));
                Assert.Equal(2, australianDollar.exponent);
            }
            finally
            {
                // Removed in finally because used_iHsh is static and would otherwise carry the
                // setting into later tests.
                RTSIniManagement.used_iHsh.Remove("ajbini!DCCCurrencyFormat");
            }
        }

        [Fact]
        public void ThreeByteTagIsReadWholeBeforeItsLength()
        {
            // Traced: DF 81 04 is the tag, 01 is the length and 80 is the value; then 5F 2A is the
            // tag, 02 is the length and 01 24 is the value.
            TlvCollection tlvs = TlvCollection.ParseTLVsFromHexString("DF810401805F2A020124", 0);

            // If the tag were cut after two bytes, 04 would be taken as the length and every later
            // field would be misaligned. The test therefore checks both the tag list and the first
            // value.
            Assert.Equal(new[] { "DF8104", "5F2A" }, tlvs.Select(t => t.Tag));
            Assert.Equal("80", tlvs[0].Value);
        }
    }
}
