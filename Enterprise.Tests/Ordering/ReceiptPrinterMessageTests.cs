using System.Linq;
using Pos;
using Pos.Settings;
using Pos.Windows.Ordering.Printing;
using Xunit;
using PrinterMessage = Pos.PrinterMessage;
using PrinterMessagePosition = Pos.PrinterMessagePosition;

namespace Enterprise.Tests.Ordering
{
    /// <summary>The ordering layer's (182) printer messages on a receipt: those for receipts, at the position asked for.</summary>
    public class ReceiptPrinterMessageTests
    {
        [Fact]
        public void AReceiptHeaderPrintsTheActiveReceiptMessagesOfTheTopOnly()
        {
            var settings = new LocationSettings();
            void Add(int id, bool receipts, bool active, PrinterMessagePosition position, string text) =>
                settings.PrinterMessages.Add(id, new PrinterMessage
                {
                    Id = id, Active = active, PrintOnReceipts = receipts, PrintOnChits = !receipts, Position = position,
                    Alignment = HorizontalAlignmentType.Center, Message = text
                });
            Add(1, true, true, PrinterMessagePosition.Top, "Welcome\r\nback");
            Add(2, false, true, PrinterMessagePosition.Top, "Kitchen only");
            Add(3, true, true, PrinterMessagePosition.Bottom, "Thank you");
            Add(4, true, false, PrinterMessagePosition.Top, "Switched off");
            var service = new OrderingPrintService(null) { LocationSettings = settings };

            var job = new PrintJob(1, 1);
            service.AddPrinterMessages(job, null, PrinterMessagePosition.Top, global::Payment.Common.PrinterMessageType.Receipts);

            Assert.Equal(new[] { "Welcome", "back" }, job.Items.OfType<PrintJob.PrintText>().Select(i => i.Text));
        }
    }
}
