using Microsoft.Extensions.Logging.Abstractions;
using Payment.ExternalProcessor;
using Syrator.Credit;

namespace Enterprise.Tests.Credit
{
    /// <summary>Loads processors the way the register does: by name through 128's factories.</summary>
    internal static class ProcessorTestSupport
    {
        public static IProcessCreditCards LoadCredit(string name) => CreditProcessorFactory.Create(name, NullLoggerFactory.Instance);

        public static IProcessGiftCards LoadGift(string name) => GiftProcessorFactory.Create(name, NullLoggerFactory.Instance);

        public const string VisaNumber = "4111111111111111";

        public class Card : ICreditCard, IGiftCard
        {
            public string Name { get; set; }
            public string Expiration { get; set; } = "1230";
            public string Number { get; set; } = VisaNumber;
            public string Track1 { get; set; }
            public string Track2 { get; set; }
        }
    }
}
