/*
 * Checks, one fact per test, how the SDK reads host JSON replies, terminal XVER replies and
 * terminal request strings. Other tests cover masking a JSON log, classifying a card from a bin
 * range file and mapping a POS sale to a host transaction type. The rest validate product lines
 * against rule sets for given spec versions, build a token response and round-trip check detail
 * XML. Tests that change static settings, the GlobalVar table or files the SDK reads lock
 * TerminalPipelineTests.Sdk and put things back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using ServiceManager;
using ServiceManager.UtilityManager;
using TransactionManager.BinManagement;
using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>187's parsing of host and terminal replies.</summary>
    public class ReplyParsingTests
    {
        /// <summary>
        /// Uppercase two-digit hex of each UTF-8 byte: for example "OK" becomes "4F4B". This is the
        /// form the host reply below carries between its STX and ETX markers.
        /// </summary>
        private static string Hex(string text)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(text))
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        [Fact]
        public void HostReplyBetweenStxAndEtxIsReadByItsNumberedTags()
        {
            // Keys are numbered tags. The asserts expect 72.2 as RESPONSE_CODE, 72.6 as
            // RESPONSE_TEXT, 1.3 as TERMINAL_ID and 92.1.2 as GALDENO_PRIMARY_URL.
            string payload = "{\"72.2\":\"00\",\"72.6\":\"APPROVED\",\"1.3\":\"00012345\",\"92.1.2\":\"host.example\"}";
            // The payload goes hex-encoded between literal STX and ETX text inside the response
            // field, with encryptionFlag 00.
            var reply = new ClServiceManager().ParseJsonResponse("{\"encryptionFlag\":\"00\",\"response\":\"STX" + Hex(payload) + "ETX\"}");

            Assert.Equal("00", reply.RESPONSE_CODE);
            Assert.Equal("APPROVED", reply.RESPONSE_TEXT);
            Assert.Equal("00012345", reply.TERMINAL_ID);
            Assert.Equal("host.example", reply.GALDENO_PRIMARY_URL);
        }

        [Fact]
        public void FleetPromptsOfAHostReplyAreReadUnderTheirOwnTags()
        {
            // The host's two-digit 72.2 code of 00 is expected back as the five-digit ResponseCode
            // 00000. The nested 300.91.1 object is expected to fill FleetPromptsData, with 14.1 as
            // Odometer and 14.26 as Hubometer.
            var reply = new ClXMLRespMsgBuilder().ParseResponse("{\"72.2\":\"00\",\"72.6\":\"APPROVED\",\"300.91.1\":{\"14.1\":\"12786\",\"14.26\":\"453323\"}}");

            Assert.Equal("00000", reply.ResponseCode);
            Assert.Equal("12786", reply.FleetPromptsData.Odometer);
            Assert.Equal("453323", reply.FleetPromptsData.Hubometer);
        }

        [Fact]
        public void TerminalVersionReplyGivesOsAndUnitId()
        {
            // Fields are separated by the U+001C character. The test expects OS to be the digits
            // of the middle slash segment (RFS30410 gives 30410). UNITID should lose its dashes
            // and the part after the slash, and MODEL should be taken as is.
            var reply = new ClServiceManager().ParseXVERResponse("<STX>XVER<FS>OS=x/RFS30410/y\u001CUNITID=123-456-789/A\u001CMODEL=MX915<ETX>X");

            Assert.Equal("30410", reply.OS);
            Assert.Equal("123456789", reply.UNITID);
            Assert.Equal("MX915", reply.MODEL);
        }

        [Fact]
        public void TerminalRequestFieldsAreSplitByName()
        {
            // Pairs are split on & and each pair on =; SMDATA keeps its comma, so T1,S1 stays one
            // value.
            var request = new ClServiceManager().ParseBELTETRARequest("TXNTYPE=BELTETRAPush&DATETIME=20160725210846&ENCFLAG=03&SMDATA=T1,S1", 1);

            Assert.Equal("BELTETRAPush", request.TXNTYPE);
            Assert.Equal("20160725210846", request.DATETIME);
            Assert.Equal("03", request.ENCFLAG);
            Assert.Equal("T1,S1", request.SMDATA);
        }

        [Fact]
        public void EveryValueOfASensitiveKeyInAJsonLogIsMasked()
        {
            lock (TerminalPipelineTests.Sdk)
            {
                // ISJSON is a static setting shared across tests. Its value is saved here, set to
                // true for the call and restored in finally while the lock is held.
                bool isJson = ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON;
                ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON = true;
                try
                {
                    // Both array elements carry CustomerName, and the asserts require each value
                    // to be masked, not only the first.
                    string masked = ServiceManager.LoggerManager.Logger.Mask_Log("{\"Orders\":[{\"CustomerName\":\"Alice Brown\"},{\"CustomerName\":\"Carol White\"}]}");

                    Assert.DoesNotContain("Alice Brown", masked);
                    Assert.DoesNotContain("Carol White", masked);
                }
                finally { ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON = isJson; }
            }
        }

        [Fact]
        public void DebitRangeWithAnEightDigitStartClassifiesTheCardAsDebit()
        {
            // The SDK reads "<base>\BinFiles": on this system the backslash is part of the name.
            string binFiles = AppDomain.CurrentDomain.BaseDirectory + "\\BinFiles";
            lock (TerminalPipelineTests.Sdk)
            {
                // Created under the lock and removed in finally, so no other locked test sees this
                // range file.
                Directory.CreateDirectory(binFiles);
                try
                {
                    // The card's first eight digits, 41111111, fall inside the range 41111100 to
                    // 41111199 written here. The test expects GetBin to return VID for that card.
                    File.WriteAllText(Path.Combine(binFiles, "41Debit.txt"), "%1EDB~41111100~41111199%1D");

                    Assert.Equal("VID", new ClBinManagement().GetBin("4111111111111111"));
                }
                finally
                {
                    Directory.Delete(binFiles, true);
                }
            }
        }

        [Fact]
        public void TokenRequestIsAnsweredWithATokenResponse()
        {
            // A decline with code 40001 for a GetTokenRequest; the test only requires the built
            // string to name GetTokenResponse.
            string response = new ClXMLRespMsgBuilder().GetResponse(false, false,
                "<GetTokenRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID></GetTokenRequest>", string.Empty, "40001", "DECLINED");

            Assert.Contains("GetTokenResponse", response);
        }

        [Fact]
        public void KeyedCardSaleOfTypeTwentyGoesToTheHostUnderTheTypeMappedForTwenty()
        {
            string data = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
            // Remembered so the finally block removes the Data folder only when this test created
            // it.
            bool hadData = Directory.Exists(data);
            lock (TerminalPipelineTests.Sdk)
            {
                // POS_MODE and TERMINAL_ID are static settings; their values are saved here and
                // restored in finally.
                int mode = AESDK_CONFIG.POS_MODE;
                string terminalId = AESDK_CONFIG.TERMINAL_ID;
                AESDK_CONFIG.POS_MODE = 21;
                AESDK_CONFIG.TERMINAL_ID = "T79";
                // VIC_2 and VIC_20 hold different values, so the assert shows which key the
                // mapping chose for type 20: 7 from VIC_20, not 2 from VIC_2.
                GlobalVar.TransactionType["VIC_2"] = "2";
                GlobalVar.TransactionType["VIC_20"] = "7";
                try
                {
                    var sale = new APITransDetails.TransRequest { POSID = "1", TransactionType = "20", EntrySource = "K", CardNumber = "4111111111111111", CardDataInfo = new CardDataInfo() };
                    // The mapping method is private, so it is found by reflection through its name
                    // and exact parameter types (TransRequest, int). If that signature changes,
                    // map is null and Invoke throws a NullReferenceException.
                    var map = typeof(ClADSDKHandler).GetMethod("MapTransRequestFromPOSToHostObject", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(APITransDetails.TransRequest), typeof(int) }, null);

                    var host = (TransactionRequestToHost)map.Invoke(new ClADSDKHandler(), new object[] { sale, 1 });

                    Assert.Equal("7", host.Transaction_Type);
                }
                finally
                {
                    AESDK_CONFIG.POS_MODE = mode;
                    AESDK_CONFIG.TERMINAL_ID = terminalId;
                    GlobalVar.TransactionType.Remove("VIC_2");
                    GlobalVar.TransactionType.Remove("VIC_20");
                    // The batch and sequence markers of the made-up terminal.
                    foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Data*T79*"))
                        File.Delete(file);
                    if (!hadData && Directory.Exists(data))
                        Directory.Delete(data, true);
                }
            }
        }

        [Fact]
        public void ProductLinesOfAnOlderSpecRequestAreStillCheckedByTheirRules()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
            lock (TerminalPipelineTests.Sdk)
            {
                Directory.CreateDirectory(folder);
                try
                {
                    // The engine reads "<folder>\RuleSet.ini": on this system the backslash is part of the name.
                    File.WriteAllText(folder + "\\RuleSet.ini", "{\"TransRequest\":{\"Level3ProductsData\":{\"Level3Products\":{\"Level3Product\":[{\"L3ProductCode\":\"^[0-9]+$#M#10\",\"L3IsGiftItem\":\"^[YN]$#O#1\"}]}}}}");
                    var engine = new ClValidationEngine();
                    // Reads the RuleSet.ini file written above. Each rule value joins a regular
                    // expression and further fields with #, and ^[0-9]+$ admits digits only.
                    engine.LOAD_RULE_SET(folder);
                    // A single product whose code AB contains letters, which the digits-only
                    // pattern rejects.
                    var sale = new APITransDetails.TransRequest
                    {
                        Level3ProductsData = new APITransDetails.Level3ProductsData
                        {
                            Level3Products = new APITransDetails.Level3Products { Level3Product = new List<APITransDetails.Level3Product> { new APITransDetails.Level3Product { L3ProductCode = "AB" } } }
                        }
                    };

                    // Picks the TransRequest rules for spec version 6.149; the product-line rule
                    // must be among them for the asserts to pass.
                    var rules = engine.GetObjectForSpecVersion("6.149", engine.objParentRuleSet.TransRequest);
                    var result = engine.GET_VALIDATION_RESULT(sale, rules, true);

                    Assert.False(result.IsValidRequest);
                    Assert.Contains("L3ProductCode", result.ErrorsInRequest);
                }
                finally
                {
                    // Deleted separately because, with the backslash in its name, the file lies
                    // beside the folder rather than inside it.
                    File.Delete(folder + "\\RuleSet.ini");
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void TicketProductsOfAnOlderSpecDisplayRequestAreStillCheckedByTheirRules()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
            lock (TerminalPipelineTests.Sdk)
            {
                Directory.CreateDirectory(folder);
                try
                {
                    // Ticket is a single object here rather than an array, while Product is a
                    // list; ProductID must be digits only.
                    File.WriteAllText(folder + "\\RuleSet.ini", "{\"BELTETRATicketDisplayRequest\":{\"TicketProductData\":{\"Tickets\":{\"Ticket\":{\"Products\":{\"Product\":[{\"ProductID\":\"^[0-9]+$#M#10\"}]}}}}}}");
                    var engine = new ClValidationEngine();
                    engine.LOAD_RULE_SET(folder);
                    var display = new APIShowDetails.BELTETRATicketDisplayRequest
                    {
                        TicketProductData = new APIShowDetails.TicketProductData
                        {
                            Tickets = new APIShowDetails.Tickets { Ticket = new APIShowDetails.Ticket { Products = new APIShowDetails.Products { Product = new List<APIShowDetails.Product> { new APIShowDetails.Product { ProductID = "AB" } } } } }
                        }
                    };

                    // Rules for spec version 6.9, which ProductID AB is expected to fail.
                    var rules = engine.GetObjectForSpecVersion("6.9", engine.objParentRuleSet.BELTETRATicketDisplayRequest);
                    var result = engine.GET_VALIDATION_RESULT(display, rules, true);

                    Assert.False(result.IsValidRequest);
                    Assert.Contains("ProductID", result.ErrorsInRequest);
                }
                finally
                {
                    File.Delete(folder + "\\RuleSet.ini");
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Wraps the given Check elements in a reply with ResponseCode 00000 and a fixed CheckCount
        /// of 1, however many checks are passed.
        /// </summary>
        private static string CheckDetailReply(string checks) =>
            "<GetCheckDetailResponse><ResponseCode>00000</ResponseCode><CheckDetails><CheckCount>1</CheckCount><Checks>" + checks + "</Checks></CheckDetails></GetCheckDetailResponse>";

        /// <summary>
        /// Deserializes the reply into GetCheckDetailResponse with XmlSerializer and serializes it
        /// again. Any element the type does not map is absent from the output, which the Contains
        /// asserts detect.
        /// </summary>
        private static string ReadAndWriteBack(string reply)
        {
            var serializer = new XmlSerializer(typeof(GetCheckDetailResponse));
            var written = new StringWriter();
            serializer.Serialize(written, serializer.Deserialize(new StringReader(reply)));
            return written.ToString();
        }

        [Fact]
        public void EveryProductOfACheckInACheckDetailReplyIsKept()
        {
            // Two products under one check; both names must survive the round trip.
            string written = ReadAndWriteBack(CheckDetailReply("<Check><CheckNumber>900</CheckNumber><ProductCount>2</ProductCount><Products>" +
                "<Product><ProductDisplayName>Burger</ProductDisplayName><ProductPrice>12.50</ProductPrice></Product>" +
                "<Product><ProductDisplayName>Fries</ProductDisplayName><ProductPrice>3.00</ProductPrice></Product></Products></Check>"));

            Assert.Contains("Burger", written);
            Assert.Contains("Fries", written);
        }

        [Fact]
        public void EveryCheckOfACheckDetailReplyIsKept()
        {
            // Two checks, 900 and 901, while CheckCount stays 1; both numbers must survive the
            // round trip.
            string written = ReadAndWriteBack(CheckDetailReply("<Check><CheckNumber>900</CheckNumber></Check><Check><CheckNumber>901</CheckNumber></Check>"));

            Assert.Contains("900", written);
            Assert.Contains("901", written);
        }
    }
}
