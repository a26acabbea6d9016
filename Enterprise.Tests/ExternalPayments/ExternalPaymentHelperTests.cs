using System;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.ExternalPayments;
using Pos.Global.Settings;
using Pos.Library.ExternalPayments;
using Xunit;

namespace Enterprise.Tests.ExternalPayments
{
    /// <summary>How ExternalPaymentHelper picks the processor plug-in from the payment options.</summary>
    public class ExternalPaymentHelperTests
    {
        private static IExternalPaymentProvider GetProcessor(ExternalProcessorType processor) => ExternalPaymentHelper.GetProcessor(
            new ExternalPaymentOptions { Processor = processor }, new ExternalProcessorSettings(), NullLoggerFactory.Instance, () => null, () => null);

        [Fact]
        public void ProcessorChoiceRules()
        {
            Assert.Throws<ExternalPaymentProcessorNotConfiguredException>(() => GetProcessor(ExternalProcessorType.None));
            Assert.Throws<NotSupportedException>(() => GetProcessor(ExternalProcessorType.LevelUp));
            // A plug-in that is not beside the program gives no processor.
            Assert.Null(GetProcessor(ExternalProcessorType.IParsePosLink));
            Assert.Throws<ExternalPaymentProcessorNotConfiguredException>(() => ExternalPaymentHelper.GetProcessor("", null, null, NullLoggerFactory.Instance, null));
        }
    }
}
